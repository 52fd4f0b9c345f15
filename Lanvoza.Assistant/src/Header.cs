/*
 * Draws a header strip itself: a bold title at the top left, the description indented beneath it,
 * an optional image at the right edge centred vertically, and a dark line along the bottom. Each
 * property setter stores its value and calls Invalidate, so any change shows on the next paint.
 * All drawing happens in OnPaint, where a shown image also narrows the area the text may use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lanvoza.Assistant
{
    /// <summary>
    /// 窗体顶部的标题栏：标题、说明文字，以及可选的右侧图片
    /// </summary>
    public class Header : Control
    {
        private string title = string.Empty;
        private string description = string.Empty;
        private Image image;
        private bool displayImage = true;

        public Header()
        {
            // Together these styles make the control paint everything itself, buffered, and
            // repaint in full on every resize, because the layout depends on both width and
            // height.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; this.Invalidate(); }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; this.Invalidate(); }
        }

        public Image Image
        {
            get { return this.image; }
            set { this.image = value; this.Invalidate(); }
        }

        [DefaultValue(true)]
        public bool DisplayImage
        {
            get { return this.displayImage; }
            set { this.displayImage = value; this.Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int textRight = this.Width;
            if (this.displayImage && this.image != null)
            {
                // The image sits 8 pixels from the right edge: with Width 400 and a 48-pixel-wide
                // image, x is 344, and both text lines end there.
                int x = this.Width - this.image.Width - 8;
                g.DrawImage(this.image, x, (this.Height - this.image.Height) / 2, this.image.Width, this.image.Height);
                textRight = x;
            }
            using (Font titleFont = new Font(this.Font, FontStyle.Bold))
            using (Brush brush = new SolidBrush(this.ForeColor))
            {
                g.DrawString(this.title, titleFont, brush, new RectangleF(10, 6, textRight - 10, titleFont.Height));
                // The description starts 2 pixels below the title's line (6 + title height + 2),
                // 10 pixels further in than the title, and takes the height that is left.
                g.DrawString(this.description, this.Font, brush, new RectangleF(20, 8 + titleFont.Height, textRight - 20, this.Height - 8 - titleFont.Height));
            }
            // Drawing at Height - 1 keeps the line inside the client area.
            g.DrawLine(SystemPens.ControlDark, 0, this.Height - 1, this.Width, this.Height - 1);
        }
    }
}
