/*
 * Stand-in for DevComponents DotNetBar (a commercial WinForms control suite), which is not to be
 * had here. It keeps only what PrintData uses: the Office2007Form base, ButtonX, the GroupPanel
 * container, MessageBoxEx, and the style enums and members PrintData sets. The controls are plain
 * WinForms controls; the style setters only store their values.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class Office2007Form : Form
    {
    }

    /// <summary>
    /// ColorTable is only stored; DotNetBar's ButtonX paints with it.
    /// </summary>
    public class ButtonX : Button
    {
        public eButtonColor ColorTable { get; set; }
    }

    public static class MessageBoxEx
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }
    }

    public class ElementStyle
    {
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public int BorderBottomWidth { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public int BorderLeftWidth { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public int BorderRightWidth { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public int BorderTopWidth { get; set; }
        public string Class { get; set; }
        public int CornerDiameter { get; set; }
        public eCornerType CornerType { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
    }

    public enum eButtonColor
    {
        OrangeWithBackground
    }

    public enum eDotNetBarStyle
    {
        Office2007
    }

    public enum eColorSchemePart
    {
        PanelBackground,
        PanelBackground2,
        PanelBorder,
        PanelText
    }

    public enum eStyleBorderType
    {
        Solid
    }

    public enum eCornerType
    {
        Rounded
    }

    public enum eStyleTextAlignment
    {
        Near,
        Center
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// The styles and CanvasColor only hold values, unlike DotNetBar, whose GroupPanel paints its
    /// background, border and corners from its styles; here only the FixedSingle border shows.
    /// </summary>
    public class GroupPanel : Panel
    {
        private readonly ElementStyle style = new ElementStyle();
        private readonly ElementStyle styleMouseDown = new ElementStyle();
        private readonly ElementStyle styleMouseOver = new ElementStyle();

        public GroupPanel()
        {
            this.BorderStyle = BorderStyle.FixedSingle;
        }

        public Color CanvasColor { get; set; }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public ElementStyle Style
        {
            get { return this.style; }
        }

        public ElementStyle StyleMouseDown
        {
            get { return this.styleMouseDown; }
        }

        public ElementStyle StyleMouseOver
        {
            get { return this.styleMouseOver; }
        }
    }
}
