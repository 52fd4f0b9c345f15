/*
 * Loads a zipped express-waybill package, shows a preview of its layout and prints one waybill per
 * order on a custom paper size. UnzipFile clears older extraction folders and flattens the archive
 * into a new timestamped folder under Data. read_post then reads post.xml (paper size, background
 * picture, field layout) and orders.xml from that folder, and draws each field name onto the
 * picture. The picture's pixel height sets scale, which the print drawing also uses. Printing runs
 * as a chain: each Print call prints one page and draw_page removes the first order; EndPrint
 * starts the timer while operation is PrintPage, and the timer calls Print again, until draw_page
 * sets PrintOver after the last order.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Lanvoza.Assistant.Agent;
using DevComponents.DotNetBar;

namespace Lanvoza.Assistant
{
	/// <summary>
	/// Summary description for PrintData.
	/// </summary>
	public class PrintData : DevComponents.DotNetBar.Office2007Form
	{
        /// <summary>
        /// Root for the Data folder that holds the extracted packages.
        /// </summary>
        private string appPath;
        /// <summary>
        /// Chooses what print_doc_PrintPage draws and whether print_doc_EndPrint continues the
        /// chain or reports the total.
        /// </summary>
        private Operation operation;
        private string file_name;
        /// <summary>
        /// Layout document (post.xml): paper size "w:h", picture file name, kind, and one item per
        /// printable field.
        /// </summary>
        private XmlDocument post_doc;
        /// <summary>
        /// Order document (orders.xml). draw_page removes each order as it prints it, so a loaded
        /// package can be printed only once without reloading.
        /// </summary>
        private XmlDocument data_doc;

        /// <summary>
        /// Order count taken at load time. It is not decremented while printing, so the final
        /// message reports the full count.
        /// </summary>
        private int PostCount;
        private string currentShopname;

        /// <summary>
        /// Name of the folder currently in use under Data. It is static, so every instance shares
        /// it, and UnzipFile spares any folder whose path contains it.
        /// </summary>
        private static string _extractFolder;

        private System.ComponentModel.IContainer components;
        private System.Drawing.Printing.PrintDocument print_doc;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.ButtonX btn_setting;
        private DevComponents.DotNetBar.ButtonX btn_loading;
        private DevComponents.DotNetBar.ButtonX btn_adjust;
        private DevComponents.DotNetBar.Controls.GroupPanel gp_params;
        private System.Windows.Forms.NumericUpDown ntxt_offer_x;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown ntxt_post_h;
        private System.Windows.Forms.NumericUpDown ntxt_post_w;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown ntxt_offer_y;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblPrintNumber;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label label6;

        /// <summary>
        /// Turns millimetres into hundredths of an inch, the unit PaperSize expects. For example,
        /// 100 mm gives 100/2.54*10 = 393.7, which rounds to 394.
        /// </summary>
        private int mm2inper(double mm)
        {
            return Convert.ToInt32( ((mm/2.54)*10) );
        }
        /// <summary>
        /// Picture pixels per unit of the layout's paper height. It is set in read_post and stays 1
        /// if no picture was loaded. With a 600 px picture and a height of 150, scale is 4, so a
        /// field at x = 200 px lands at 200/4/2.54*10 ≈ 196.9 page units plus the X offset.
        /// </summary>
        private float scale = 1;
		public PrintData()
		{
			//
			// Windows Form Designer support
			//
			InitializeComponent();

            appPath = Application.StartupPath;
            post_doc = new XmlDocument();
            data_doc = new XmlDocument();
            // With no resolver, external references in the loaded XML are not fetched.
            post_doc.XmlResolver = null;
            data_doc.XmlResolver = null;

            // StandardPrintController prints without a progress dialog.
            PrintController printController = new StandardPrintController();
            this.print_doc.PrintController = printController;
            print_doc.PrintPage += new PrintPageEventHandler(print_doc_PrintPage);
            print_doc.EndPrint += new PrintEventHandler(print_doc_EndPrint);
            // A package passed in at startup is loaded at once. read_post runs only if extraction
            // succeeded.
            if (!string.IsNullOrEmpty(Program.open_file))
            {
                if (UnzipFile(Program.open_file))
                {
                    read_post();
                }
            }
		}

        /// <summary>
        /// Same setup as the parameterless constructor, except that it also stores the shop name.
        /// </summary>
        public PrintData(string shopName)
        {
            //
            // Windows Form Designer support
            //
            InitializeComponent();
            appPath = Application.StartupPath;
            currentShopname = shopName;
            post_doc = new XmlDocument();
            data_doc = new XmlDocument();
            post_doc.XmlResolver = null;
            data_doc.XmlResolver = null;
            PrintController printController = new StandardPrintController();
            this.print_doc.PrintController = printController;
            print_doc.PrintPage += new PrintPageEventHandler(print_doc_PrintPage);
            print_doc.EndPrint += new PrintEventHandler(print_doc_EndPrint);
            if (!string.IsNullOrEmpty(Program.open_file))
            {
                if (UnzipFile(Program.open_file))
                {
                    read_post();
                }
            }
        }

        private bool UnzipFile(string file)
        {
            //清除上一次解压包
            if (Directory.Exists(appPath + "/Data"))
            {
                string[] dirs = Directory.GetDirectories(appPath + "/Data");
                foreach(string dir in dirs)
                {
                    try
                    {
                        // On the first call _extractFolder is null, so every subfolder is deleted.
                        // Deletion errors (for example a locked folder) are swallowed so that one
                        // failure doesn't stop the rest.
                        if (Directory.Exists(dir) && (string.IsNullOrEmpty(_extractFolder) || !dir.Contains(_extractFolder)))
                        {
                            Directory.Delete(dir, true);
                        }
                    }
                    catch
                    { }
                }
            }
            // Second-resolution timestamp: two loads within the same second reuse the same folder
            // and overwrite its files.
            _extractFolder = DateTime.Now.ToString("yyyyMMddHHmmss");
            string extractPath = string.Format("{0}/Data/{1}", appPath, _extractFolder);
            if (!Directory.Exists(extractPath))
            {
                Directory.CreateDirectory(extractPath);
            }
            try
            {
                ZipInputStream zipStream = new ZipInputStream(File.OpenRead(file));

                ZipEntry theEntry;
                while ((theEntry = zipStream.GetNextEntry()) != null) {

                    // Only the file name is kept, so the archive is flattened. Entries with the
                    // same name in different directories overwrite each other, and directory
                    // entries (empty name) are skipped.
                    string fileName = Path.GetFileName(theEntry.Name);
                    if (fileName != String.Empty) {
                        // Entries reporting a compressed size of zero are not written.
                        if (theEntry.CompressedSize == 0) {
                            continue;
                        }

                        FileStream streamWriter = File.Create(string.Format("{0}/{1}", extractPath, fileName));

                        int size = 2048;
                        byte[] data = new byte[2048];
                        // Copies the current entry in 2048-byte chunks until Read returns 0 at the
                        // end of the entry.
                        while (true) {
                            size = zipStream.Read(data, 0, data.Length);
                            if (size > 0) {
                                streamWriter.Write(data, 0, size);
                            }
                            else {
                                break;
                            }
                        }
                        streamWriter.Close();

                    }
                }
                zipStream.Close();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("文件打开错误，请先关闭再重新打开！" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Print button. It validates the loaded documents, sets the paper size from the size
        /// fields and starts the first page of the chain.
        /// </summary>
        private void btn_setting_Click(object sender, EventArgs e)
        {
            if( data_doc.SelectSingleNode("orders") == null || post_doc.SelectSingleNode("printer/size") == null )
            {
                MessageBoxEx.Show("数据文件出错，请打开新的数据文件！");
                return;
            }

            btn_setting.Enabled = false;

            // An empty order list is rejected here because draw_page would print a blank page and
            // then stop.
            if (data_doc.SelectSingleNode("orders").ChildNodes.Count <= 0)
            {
                MessageBoxEx.Show("快递单数据为空，请打开新的数据文件！");
                btn_setting.Enabled = true;
                return;
            }

            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                print_doc.DocumentName = "快递单";

                PaperSize ps = new PaperSize("post", 
                    mm2inper( (double)ntxt_post_w.Value ), 
                    mm2inper( (double)ntxt_post_h.Value));
                // Marks the size as custom rather than a standard paper kind.
                ps.RawKind = 150;
                print_doc.DefaultPageSettings.PaperSize = ps;
                // operation must be set before Print, because the PrintPage and EndPrint handlers
                // branch on it.
                operation = Operation.PrintPage;
                print_doc.Print();
            }

            btn_setting.Enabled = true;
        }

        private void print_doc_EndPrint(object sender, PrintEventArgs e)
        {
            // The next page is not printed from here. The timer calls Print again after its 3000
            // ms interval. A calibration page (PrintAdjustPage) matches neither branch and ends
            // quietly.
            if (operation == Operation.PrintPage)
            {
                timer1.Start();
                return;
            }

            if(operation == Operation.PrintOver )
            {
                MessageBoxEx.Show( string.Format("打印完成，共打印快递单{0}张",PostCount));
            }
        }
        private void print_doc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            // Mono 打印（libgdiplus 输出 PostScript）时，DrawString 的位置不按页单位 1/100 英寸换算而当作点用，
            // 矩形字串的裁剪框却照常换算，字便落到裁剪框外被丢掉或裁掉一截。改以点为单位再缩放 0.72，
            // 字、裁剪框和线都落在原来 1/100 英寸的位置
            if (Type.GetType("Mono.Runtime") != null)
            {
                g.PageUnit = GraphicsUnit.Point;
                g.Transform = new System.Drawing.Drawing2D.Matrix(0.72f, 0, 0, 0.72f, 0, 0);
            }
            // PageBounds is in hundredths of an inch, the unit all drawing coordinates and offsets
            // use.
            int w, h;
            w = e.PageBounds.Width;
            h = e.PageBounds.Height;
            
            if (operation == Operation.PrintAdjustPage)
            {
                draw_adjustPage(g, w, h);
                return;
            }

            if (operation == Operation.PrintPage)
            {
                draw_page(g, w, h);
            }
        }

        /// <summary>
        /// 读取快递单信息
        /// </summary>
        private void read_post()
        {
            try
            {
                // Both files come from the folder of the last extraction. On failure the method
                // returns before touching the controls, and PostCount keeps any earlier value.
                post_doc.Load(string.Format("{0}/Data/{1}/post.xml", appPath,_extractFolder));
                //数据列属性
                data_doc.Load(string.Format("{0}/Data/{1}/orders.xml", appPath, _extractFolder));
                PostCount = data_doc.SelectSingleNode("orders").ChildNodes.Count;
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(string.Format("读取文件出错：{0}", ex.Message));
                return;
            }

            //快递单尺寸
            XmlNode postNode = post_doc.SelectSingleNode("printer/size");
            if (postNode != null)
            {
                // The text is "width:height". The NumericUpDown setters reject values outside
                // 0..500 with an exception.
                string[] size = postNode.InnerText.Split(':');
                ntxt_post_w.Value =  decimal.Parse(size[0]);
                ntxt_post_h.Value = decimal.Parse(size[1]);
            }

            //快递单图片
            postNode = post_doc.SelectSingleNode("printer/pic");
            if (postNode != null)
            {
                // Mono：24 位的 JPEG 图盖满双缓冲的图片框时（窗体按图宽定大小，框不比图宽）在 X11 上画成空白，
                // 窗口被遮住再露出才显示；复制成 32 位 ARGB 位图，窗口一打开就画出
                // 复制后即释放文件中的图，不再锁住解压目录里的图片文件
                Image img;
                using (Image file = Image.FromFile(string.Format("{0}/Data/{1}/{2}", appPath,_extractFolder,postNode.InnerText)))
                    img = new Bitmap(file);
                // Decimal division: a paper height of 0 throws a divide-by-zero exception.
                scale = (float)(Convert.ToDecimal(img.Height) / ntxt_post_h.Value);
                Graphics g = Graphics.FromImage(img);

                Brush blackBrush = new SolidBrush(Color.Black);

                foreach (XmlNode node in post_doc.SelectNodes("printer/item"))
                {
                    string name = node.SelectSingleNode("name").InnerText.Trim();
                    // Keeps the text before the first underscore. A name without '_' makes IndexOf
                    // return -1 and Substring throw.
                    name = name.Substring(0, name.IndexOf('_'));

                    string fontsize = node.SelectSingleNode("fontsize").InnerText.Trim();
                    FontStyle fontStyle = FontStyle.Regular;
                    if (node.SelectSingleNode("border").InnerText.Trim() == "1")
                        fontStyle = fontStyle | FontStyle.Bold;
                    if (node.SelectSingleNode("italic").InnerText.Trim() == "1")
                        fontStyle = fontStyle | FontStyle.Italic;

                    // The stored size is scaled by 3/4 (16 becomes 12). The same rule is used for
                    // printing, so preview and print match.
                    Font font = new Font("宋体", float.Parse(fontsize) * 3 / 4, fontStyle);

                    //position
                    string[] pos = node.SelectSingleNode("position").InnerText.Split(':');
                    // The position text is "width:height:x:y" in picture pixels. The preview draws
                    // in pixels directly, and the width gets 5 extra pixels.
                    float width = float.Parse(pos[0]) + 5;   //width
                    float height = float.Parse(pos[1]);  //height
                    float x = float.Parse(pos[2]);       //x
                    float y = float.Parse(pos[3]);       //y

                    g.DrawString(name, font, blackBrush, new RectangleF(x, y, width, height));
                }

                // pictureBox1 uses AutoSize, so assigning the picture resizes the box and
                // pictureBox1_SizeChanged resizes the form.
                pictureBox1.Image = img;
                g.Dispose();
            }

            //快递单类型、名称
            postNode = post_doc.SelectSingleNode("printer/kind");
            if (postNode != null)
            {
                lblName.Text = postNode.InnerText;
            }
            lblPrintNumber.Text = PostCount + "个";
        }

        /// <summary>
        /// Open button. It runs the same unzip-then-read path as startup and drag-and-drop.
        /// </summary>
        private void btn_loading_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (UnzipFile(openFileDialog1.FileName))
                    read_post();
            }
        }

        private void pictureBox1_SizeChanged(object sender, EventArgs e)
        {
            // Mono 按字体缩放窗体时也缩放了图片框（高不等于图片）：此时不改窗体大小，否则按钮和参数栏的底部锚距按缩回的窗体算，落到窗口外
            if (pictureBox1.Height != pictureBox1.Image.Height) return;
            // The extra 192 pixels leave room below the picture for the bottom-anchored parameter
            // panel and buttons.
            this.Size = new Size(pictureBox1.Image.Width, pictureBox1.Image.Height + 192);
        }

        //绘制校准即
        private void draw_adjustPage(Graphics g, int w, int h)
        {
            Brush blackBrush = new SolidBrush(Color.Black);
            Pen blackPen = new Pen(blackBrush);
            Point p1 = new Point();
            Point p2 = new Point();
            p1.X = 0; p1.Y = 0;
            p2.X = w; p2.Y = 0;
            g.DrawLine(blackPen, p1, p2);

            //画水平刻度线
            for (int i = 10; i <= w; i += 10)
            {
                // Each 10 units gets a 10-long tick, and each 50 units gets a 20-long tick with
                // its number. At 50 the label is drawn at (45, 22), just under the tick.
                if (i % 50 == 0)
                {
                    p1.X = i; p1.Y = 0;
                    p2.X = i; p2.Y = 20;
                    g.DrawLine(blackPen, p1, p2);
                    g.DrawString(i.ToString(), new Font(
                        "宋体", 9),
                        blackBrush,
                        new PointF(i - 5, 22));
                }
                else
                {
                    p1.X = i; p1.Y = 0;
                    p2.X = i; p2.Y = 10;
                    g.DrawLine(blackPen, p1, p2);
                }
            }

            //画垂直刻度线
            p1.X = 0; p1.Y = 0;
            p2.X = 0; p2.Y = h;
            g.DrawLine(blackPen, p1, p2);
            for (int i = 10; i <= h; i += 10)
            {
                if (i % 50 == 0)
                {
                    p1.X = 0; p1.Y = i;
                    p2.X = 20; p2.Y = i;
                    g.DrawString(i.ToString(), new Font(
                        "宋体", 9),
                        blackBrush,
                        new PointF(22, i-5));
                    g.DrawLine(blackPen, p1, p2);
                }
                else
                {
                    p1.X = 0; p1.Y = i;
                    p2.X = 10; p2.Y = i;
                    g.DrawLine(blackPen, p1, p2);
                }
            }

            //快递单图片
            XmlNode postNode = post_doc.SelectSingleNode("printer/pic");
            if (postNode != null)
            {
                foreach (XmlNode node in post_doc.SelectNodes("printer/item"))
                {
                    string name = node.SelectSingleNode("name").InnerText.Trim();
                    name = name.Substring(0, name.IndexOf('_'));

                    string fontsize = node.SelectSingleNode("fontsize").InnerText.Trim();
                    FontStyle fontStyle = FontStyle.Regular;
                    if (node.SelectSingleNode("border").InnerText.Trim() == "1")
                        fontStyle = fontStyle | FontStyle.Bold;
                    if (node.SelectSingleNode("italic").InnerText.Trim() == "1")
                        fontStyle = fontStyle | FontStyle.Italic;

                    Font font = new Font("宋体", float.Parse(fontsize) *3/4, fontStyle);

                    //position
                    string[] pos = node.SelectSingleNode("position").InnerText.Split(':');
                    //1 厘米 -- 10像素
                    float width = (float)((float.Parse(pos[0]) + 5) / scale/2.54* 10);   //width
                    float height = (float)(float.Parse(pos[1])/ scale / 2.54 * 10);  //height
                    float x = (float)((float.Parse(pos[2]) )/ scale / 2.54 * 10 + Convert.ToDouble(ntxt_offer_x.Value));       //x
                    float y = (float)((float.Parse(pos[3]))/ scale / 2.54 * 10 + Convert.ToDouble(ntxt_offer_y.Value));        //y

                    g.DrawString(name, font, blackBrush, new RectangleF(x, y, width, height));
                }
            }
        }

        /// <summary>
        /// 绘制快递单
        /// </summary>
        /// <param name="g"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        private void draw_page(Graphics g,int w,int h)
        {
            Brush blackBrush = new SolidBrush(Color.Black);
            Pen blackPen = new Pen(blackBrush);

            XmlNode order = null;
            if ( data_doc.SelectSingleNode("orders").ChildNodes.Count > 0)
            {
                order = data_doc.SelectSingleNode("orders").ChildNodes[0];
                data_doc.SelectSingleNode("orders").RemoveChild(order);
            }

            // Checked after the removal, so the page that prints the last order is also the one
            // that sets PrintOver, and EndPrint then shows the total instead of starting the
            // timer.
            if (data_doc.SelectSingleNode("orders").ChildNodes.Count <= 0)
            {
                operation = Operation.PrintOver;
            }

            if (order != null)
            {
                foreach (XmlNode node in post_doc.SelectNodes("printer/item"))
                {
                    string name = node.SelectSingleNode("name").InnerText.Trim();
                    name = name.Substring(0, name.IndexOf('_'));

                    // Matches the order's item whose name child equals the layout name. Layout
                    // fields with no matching item are left blank.
                    XmlNode orderItem = order.SelectSingleNode("item[name='"+ name +"']");
                    if (orderItem != null)
                    {
                        // The printed text is the item's rename child, not its name.
                        string value = orderItem.SelectSingleNode("rename").InnerText;
                        string fontsize = node.SelectSingleNode("fontsize").InnerText.Trim();
                        FontStyle fontStyle = FontStyle.Regular;
                        if (node.SelectSingleNode("border").InnerText.Trim() == "1")
                            fontStyle = fontStyle | FontStyle.Bold;
                        if (node.SelectSingleNode("italic").InnerText.Trim() == "1")
                            fontStyle = fontStyle | FontStyle.Italic;

                        Font font = new Font("宋体", float.Parse(fontsize) * 3 / 4, fontStyle);

                        //position
                        string[] pos = node.SelectSingleNode("position").InnerText.Split(':');
                        //1 厘米 -- 10像素
                        float width = (float)((float.Parse(pos[0]) + 5) / scale / 2.54 * 10);   //width
                        float height = (float)(float.Parse(pos[1]) / scale / 2.54 * 10);  //height
                        float x = (float)(float.Parse(pos[2]) / scale / 2.54 * 10 + Convert.ToDouble(ntxt_offer_x.Value));       //x
                        float y = (float)(float.Parse(pos[3]) / scale / 2.54 * 10 + Convert.ToDouble(ntxt_offer_y.Value));        //y

                        g.DrawString(value, font, blackBrush, new RectangleF(x, y, width, height));
                    }
                }
            }
        }

        /// <summary>
        /// Calibration button. It doesn't check for an empty order list, because the calibration
        /// page prints no order data.
        /// </summary>
        private void btn_adjust_Click(object sender, EventArgs e)
        {
            if (data_doc.SelectSingleNode("orders") == null || post_doc.SelectSingleNode("printer/size") == null)
            {
                MessageBoxEx.Show("数据文件出错，请打开新的数据文件！");
                return;
            }
            btn_adjust.Enabled = false;
                     
            if(printDialog1.ShowDialog() == DialogResult.OK)
            {
                print_doc.DocumentName = "校准页";

                PaperSize ps = new PaperSize("post",
                    mm2inper((double)ntxt_post_w.Value),
                    mm2inper((double)ntxt_post_h.Value));
                // Same custom paper size as the Print button, so the calibration page matches real
                // waybills.
                ps.RawKind = 150;
                print_doc.DefaultPageSettings.PaperSize = ps;

                operation = Operation.PrintAdjustPage;
                print_doc.Print();
            }
           
            btn_adjust.Enabled = true ; 
        }

        /// <summary>
        /// Accepts any file drop here. The extension is checked only on drop.
        /// </summary>
        private void PrintData_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        }

        private void PrintData_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Only the first dropped file is used.
            string file = files.GetValue(0).ToString();
            string extension = System.IO.Path.GetExtension(file);
            // Exact, case-sensitive match: ".LANVOZA" or ".zip" files are rejected here, though
            // the Open dialog's filter offers .zip.
            if (extension == ".lanvoza")
            {
                this.file_name = file;
                if (UnzipFile(file))
                    read_post();
                return;
            }
            MessageBoxEx.Show("错误的文件格式！");
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before printing, so each EndPrint starts exactly one more tick.
            timer1.Stop();
            print_doc.Print();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The timer interval is 3000 ms, the size fields range 0..500, and the
        /// offset fields range -200..100, since NumericUpDown's default maximum is 100.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintData));
            this.print_doc = new System.Drawing.Printing.PrintDocument();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btn_setting = new DevComponents.DotNetBar.ButtonX();
            this.btn_loading = new DevComponents.DotNetBar.ButtonX();
            this.btn_adjust = new DevComponents.DotNetBar.ButtonX();
            this.gp_params = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.ntxt_post_h = new System.Windows.Forms.NumericUpDown();
            this.ntxt_post_w = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ntxt_offer_y = new System.Windows.Forms.NumericUpDown();
            this.ntxt_offer_x = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.lblPrintNumber = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.gp_params.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ntxt_post_h)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntxt_post_w)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntxt_offer_y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntxt_offer_x)).BeginInit();
            this.SuspendLayout();
            // 
            // printDialog1
            // 
            this.printDialog1.Document = this.print_doc;
            this.printDialog1.UseEXDialog = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBox1.Image = global::Lanvoza.Assistant.Properties.Resources.printbg;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(898, 480);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.SizeChanged += new System.EventHandler(this.pictureBox1_SizeChanged);
            // 
            // btn_setting
            // 
            this.btn_setting.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_setting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_setting.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_setting.Location = new System.Drawing.Point(172, 720);
            this.btn_setting.Name = "btn_setting";
            this.btn_setting.Size = new System.Drawing.Size(75, 23);
            this.btn_setting.TabIndex = 5;
            this.btn_setting.Text = "打印";
            this.btn_setting.Click += new System.EventHandler(this.btn_setting_Click);
            // 
            // btn_loading
            // 
            this.btn_loading.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_loading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_loading.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_loading.Location = new System.Drawing.Point(10, 720);
            this.btn_loading.Name = "btn_loading";
            this.btn_loading.Size = new System.Drawing.Size(75, 23);
            this.btn_loading.TabIndex = 4;
            this.btn_loading.Text = "打开";
            this.btn_loading.Click += new System.EventHandler(this.btn_loading_Click);
            // 
            // btn_adjust
            // 
            this.btn_adjust.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_adjust.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_adjust.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_adjust.Location = new System.Drawing.Point(91, 720);
            this.btn_adjust.Name = "btn_adjust";
            this.btn_adjust.Size = new System.Drawing.Size(75, 23);
            this.btn_adjust.TabIndex = 6;
            this.btn_adjust.Text = "校准页";
            this.btn_adjust.Click += new System.EventHandler(this.btn_adjust_Click);
            // 
            // gp_params
            // 
            this.gp_params.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gp_params.CanvasColor = System.Drawing.SystemColors.Control;
            this.gp_params.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.gp_params.Controls.Add(this.lblName);
            this.gp_params.Controls.Add(this.label6);
            this.gp_params.Controls.Add(this.lblPrintNumber);
            this.gp_params.Controls.Add(this.label5);
            this.gp_params.Controls.Add(this.label3);
            this.gp_params.Controls.Add(this.ntxt_post_h);
            this.gp_params.Controls.Add(this.ntxt_post_w);
            this.gp_params.Controls.Add(this.label4);
            this.gp_params.Controls.Add(this.label2);
            this.gp_params.Controls.Add(this.ntxt_offer_y);
            this.gp_params.Controls.Add(this.ntxt_offer_x);
            this.gp_params.Controls.Add(this.label1);
            this.gp_params.Location = new System.Drawing.Point(0, 596);
            this.gp_params.Name = "gp_params";
            this.gp_params.Size = new System.Drawing.Size(898, 112);
            this.gp_params.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.gp_params.Style.BackColorGradientAngle = 90;
            this.gp_params.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.gp_params.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gp_params.Style.BorderBottomWidth = 1;
            this.gp_params.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.gp_params.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gp_params.Style.BorderLeftWidth = 1;
            this.gp_params.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gp_params.Style.BorderRightWidth = 1;
            this.gp_params.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gp_params.Style.BorderTopWidth = 1;
            this.gp_params.Style.Class = "";
            this.gp_params.Style.CornerDiameter = 4;
            this.gp_params.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.gp_params.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.gp_params.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.gp_params.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.gp_params.StyleMouseDown.Class = "";
            this.gp_params.StyleMouseOver.Class = "";
            this.gp_params.TabIndex = 8;
            this.gp_params.Text = "快递单打印参数";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(136, 34);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "x";
            // 
            // ntxt_post_h
            // 
            this.ntxt_post_h.Location = new System.Drawing.Point(150, 30);
            this.ntxt_post_h.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.ntxt_post_h.Name = "ntxt_post_h";
            this.ntxt_post_h.Size = new System.Drawing.Size(54, 21);
            this.ntxt_post_h.TabIndex = 6;
            // 
            // ntxt_post_w
            // 
            this.ntxt_post_w.Location = new System.Drawing.Point(75, 30);
            this.ntxt_post_w.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.ntxt_post_w.Name = "ntxt_post_w";
            this.ntxt_post_w.Size = new System.Drawing.Size(58, 21);
            this.ntxt_post_w.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "快递单尺寸";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(136, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "x";
            // 
            // ntxt_offer_y
            // 
            this.ntxt_offer_y.Location = new System.Drawing.Point(150, 3);
            this.ntxt_offer_y.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
            this.ntxt_offer_y.Name = "ntxt_offer_y";
            this.ntxt_offer_y.Size = new System.Drawing.Size(54, 21);
            this.ntxt_offer_y.TabIndex = 2;
            // 
            // ntxt_offer_x
            // 
            this.ntxt_offer_x.Location = new System.Drawing.Point(75, 3);
            this.ntxt_offer_x.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
            this.ntxt_offer_x.Name = "ntxt_offer_x";
            this.ntxt_offer_x.Size = new System.Drawing.Size(58, 21);
            this.ntxt_offer_x.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "位移校准";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Hishop快递单数据包|*.lanvoza|压缩文件|*.zip|所有文件|*.*";
            // 
            // timer1
            // 
            this.timer1.Interval = 3000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(244, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "快递单总数：";
            // 
            // lblPrintNumber
            // 
            this.lblPrintNumber.AutoSize = true;
            this.lblPrintNumber.Location = new System.Drawing.Point(328, 8);
            this.lblPrintNumber.Name = "lblPrintNumber";
            this.lblPrintNumber.Size = new System.Drawing.Size(11, 12);
            this.lblPrintNumber.TabIndex = 9;
            this.lblPrintNumber.Text = "0";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(245, 34);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "快递单名称：";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(328, 34);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(11, 12);
            this.lblName.TabIndex = 10;
            this.lblName.Text = "-";
            // 
            // PrintData
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(898, 755);
            this.Controls.Add(this.gp_params);
            this.Controls.Add(this.btn_adjust);
            this.Controls.Add(this.btn_setting);
            this.Controls.Add(this.btn_loading);
            this.Controls.Add(this.pictureBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintData";
            this.Text = "打印快递单";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.PrintData_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.PrintData_DragEnter);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gp_params.ResumeLayout(false);
            this.gp_params.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ntxt_post_h)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntxt_post_w)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntxt_offer_y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntxt_offer_x)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // operation status
        enum Operation
        {
            None,
            OpenFile,
            /// <summary>
            /// The calibration page: PrintPage draws rulers and EndPrint does nothing more.
            /// </summary>
            PrintAdjustPage,
            /// <summary>
            /// Printing orders: EndPrint restarts the timer for the next page.
            /// </summary>
            PrintPage,
            /// <summary>
            /// Set by draw_page after the last order. EndPrint shows PostCount and the chain stops.
            /// </summary>
            PrintOver
        }
	}
}
