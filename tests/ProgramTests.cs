using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The program's start (Program.Main with and without a file) and the express-slip printer
    /// (PrintData) loading a .lanvoza file: a zip of post.xml (slip size, picture, name, fields),
    /// orders.xml (one order per slip) and the picture. Runs under Xvfb.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private static readonly Type Program = typeof(MainForm).Assembly.GetType("Lanvoza.Assistant.Program");
        private const string Post = "<printer><size>230:127</size><pic>bg.png</pic><kind>测试快递</kind><item><name>收货人_1</name>"
            + "<fontsize>16</fontsize><border>1</border><italic>0</italic><position>120:30:40:50</position></item></printer>";
        private const string Orders = "<orders><order><item><name>收货人</name><rename>张三</rename></item></order>"
            + "<order><item><name>收货人</name><rename>李四</rename></item></order></orders>";
        // A slip as a shop makes one: a 920x508 JPEG (4 px a mm of 230x127 mm) and four fields, given
        // as width:height:x:y in the picture's pixels.
        private static readonly string[][] Fields =
        {
            new[] { "收货人", "200:30:100:80" }, new[] { "电话", "200:30:100:140" },
            new[] { "地址", "360:30:100:200" }, new[] { "发货人", "200:30:560:80" },
        };
        private readonly List<string> files = new List<string>();

        [DllImport("gdiplus")]
        private static extern int GdipGetPostScriptGraphicsContext(string file, int width, int height, double dpiX, double dpiY, out IntPtr graphics);

        public void Dispose()
        {
            Program.GetField("open_file").SetValue(null, null);
            this.files.ForEach(File.Delete);
            if (Directory.Exists(Application.StartupPath + "/Data"))
                Directory.Delete(Application.StartupPath + "/Data", true);
        }

        [Fact]
        public void StartWithoutAFileRunsTheMainWindow()
        {
            bool noShop = LocalHelper.GetAllShop().Count == 0;
            List<Type> dialogs = new List<Type>();
            Form run = null;
            string opened = null;
            bool stays = false;
            // Exit is refused (Cancel): a confirmed exit would call Application.Exit, whose quit
            // message would end the next test's message loop at once.
            List<string> messages = RunMain(new string[0], DialogResult.Cancel, f => dialogs.Add(f.GetType()), f =>
            {
                run = f;
                opened = TestShop.Get<string>(f, "currentShopName");
                f.Close();
                stays = f.Visible;
                f.Dispose();
            });
            Assert.IsType<MainForm>(run);
            // With no shop the create-shop dialog comes first; otherwise (after the update dialog)
            // the first shop is open.
            if (noShop)
                Assert.Equal(new[] { typeof(CreateShopForm) }, dialogs);
            else
                Assert.NotNull(opened);
            Assert.Equal(new[] { "您确定要退出Hishop助理吗？" }, messages);
            Assert.True(stays);
        }

        [Fact]
        public void StartWithAFileOpensPrintDataWithThatFileLoaded()
        {
            string file = this.Zip("slip.lanvoza", Post, Orders, true);
            string count = null, kind = null;
            bool printInside = false;
            Image picture = null;
            RunMain(new[] { file }, DialogResult.OK, null, f =>
            {
                count = TestShop.Get<Label>(f, "lblPrintNumber").Text;
                kind = TestShop.Get<Label>(f, "lblName").Text;
                picture = TestShop.Get<PictureBox>(f, "pictureBox1").Image;
                Assert.Equal(230m, TestShop.Get<NumericUpDown>(f, "ntxt_post_w").Value);
                Assert.Equal(127m, TestShop.Get<NumericUpDown>(f, "ntxt_post_h").Value);
                printInside = TestShop.Get<Control>(f, "btn_setting").Bottom <= f.ClientSize.Height;
                f.Close();
            });
            Assert.Equal("2个", count);
            Assert.Equal("测试快递", kind);
            // The bottom-anchored print button stays inside the window after it fits the picture.
            Assert.True(printInside);
            // The slip's picture, with each field's name drawn in black at its position.
            Assert.Equal(new Size(300, 200), picture.Size);
            Assert.Equal(Color.White.ToArgb(), ((Bitmap)picture).GetPixel(20, 20).ToArgb());
            Assert.Contains(true, Pixels((Bitmap)picture, 40, 50, 60, 25, c => c.R < 128));
        }

        [Fact]
        public void PrintDataRefusesFilesItCannotRead()
        {
            string notZip = this.Write("broken.lanvoza", "no zip");
            string noPost = this.Zip("nopost.lanvoza", null, Orders, false);
            string noOrders = this.Zip("noorders.lanvoza", Post, "<orders />", true);
            Program.GetField("open_file").SetValue(null, notZip);
            using (ModalDriver driver = new ModalDriver(DialogResult.OK))
            using (PrintData form = new PrintData())
            {
                Assert.Equal("0", TestShop.Get<Label>(form, "lblPrintNumber").Text);
                TestShop.Call(form, "btn_setting_Click", form, EventArgs.Empty);
                Drop(form, this.Write("slip.txt", ""));
                Drop(form, noPost);
                Drop(form, noOrders);
                TestShop.Call(form, "btn_setting_Click", form, EventArgs.Empty);
                Assert.StartsWith("文件打开错误，请先关闭再重新打开！", driver.Messages[0]);
                Assert.StartsWith("读取文件出错：", driver.Messages[3]);
                driver.Messages.RemoveAt(3);
                driver.Messages.RemoveAt(0);
                Assert.Equal(new[] { "数据文件出错，请打开新的数据文件！", "错误的文件格式！", "快递单数据为空，请打开新的数据文件！" }, driver.Messages);
            }
        }

        [Fact]
        public void TheSlipPictureIsOnTheScreenWhenTheWindowOpens()
        {
            string file = this.Slip();
            Color shown = Color.Empty, picture = Color.Empty;
            RunMain(new[] { file }, DialogResult.OK, null, f =>
            {
                PictureBox box = TestShop.Get<PictureBox>(f, "pictureBox1");
                picture = ((Bitmap)box.Image).GetPixel(40, 40);
                Point at = box.PointToScreen(new Point(40, 40));
                // What the window shows there, read back from the screen (not painted anew into a
                // bitmap): the form paints now, the X server may take a moment to show it.
                for (DateTime end = DateTime.Now.AddSeconds(3); DateTime.Now < end && !Near(shown, picture);)
                {
                    f.Refresh();
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                    using (Bitmap screen = new Bitmap(1, 1))
                    {
                        using (Graphics g = Graphics.FromImage(screen))
                            g.CopyFromScreen(at, Point.Empty, new Size(1, 1));
                        shown = screen.GetPixel(0, 0);
                    }
                }
                f.Close();
            });
            Assert.True(Near(shown, picture), "on the screen " + shown + ", in the picture " + picture);
        }

        [Fact]
        public void EverySlipAndTheCalibrationPageCarryEveryFieldAtItsPlace()
        {
            Program.GetField("open_file").SetValue(null, this.Slip());
            using (PrintData form = new PrintData())
            {
                // Two orders, two slips; then the calibration page with the fields' names and its rulers.
                for (int slip = 0; slip < 3; slip++)
                {
                    List<PointF> origins = Print(form, slip < 2 ? "PrintPage" : "PrintAdjustPage");
                    foreach (string[] field in Fields)
                    {
                        // The field's rectangle in points (4 px a mm, 72 points an inch): the text
                        // starts at its left edge, its baseline lies inside it.
                        float[] p = Array.ConvertAll(field[1].Split(':'), v => float.Parse(v, CultureInfo.InvariantCulture));
                        float pt = 72 / 25.4f / 4;
                        Assert.True(origins.Exists(o => Math.Abs(o.X - p[2] * pt) < 1 && o.Y > p[3] * pt && o.Y < (p[3] + p[1]) * pt),
                            "page " + slip + ": no text at " + field[0] + "'s place; text at " + string.Join(", ", origins));
                    }
                    // The calibration page's ruler: each label under its tick (1/100 inch = 0.72 points).
                    for (int i = 50; slip == 2 && i <= 900; i += 50)
                        Assert.True(origins.Exists(o => Math.Abs(o.X - (i - 5) * 0.72f) < 1), "no ruler label " + i);
                }
            }
        }

        /// <summary>
        /// Prints one page of the form as Mono's printing does on Linux, without a printer: Mono's
        /// StandardPrintController gets its Graphics from libgdiplus's PostScript context (the page
        /// in points, Graphics.FromHdc on it); the printer then only turns that file into paper. Returns
        /// where the page's text runs start, in points from the top left.
        /// </summary>
        private List<PointF> Print(PrintData form, string operation)
        {
            string ps = TestShop.Output + "page.ps";
            this.files.Add(ps);
            FieldInfo field = typeof(PrintData).GetField("operation", BindingFlags.Instance | BindingFlags.NonPublic);
            field.SetValue(form, Enum.Parse(field.FieldType, operation));
            IntPtr context;
            Assert.Equal(0, GdipGetPostScriptGraphicsContext(ps, 906 * 72 / 100, 500 * 72 / 100, 300, 300, out context));
            using (Graphics g = Graphics.FromHdc(context))
            {
                Rectangle page = new Rectangle(0, 0, 906, 500);
                TestShop.Call(form, "print_doc_PrintPage", form, new PrintPageEventArgs(g, page, page, null));
            }
            // cairo writes each run of text as "a b c d x y Tm" (its start) and further runs in the
            // same block as "tx ty Td" (moved in the text's own scale).
            List<PointF> origins = new List<PointF>();
            float[] m = null;
            foreach (string line in File.ReadAllLines(ps))
            {
                string[] w = line.Split(' ');
                if (w[w.Length - 1] == "Tm")
                    m = Array.ConvertAll(w, v => v == "Tm" ? 0 : float.Parse(v, CultureInfo.InvariantCulture));
                else if (w[w.Length - 1] == "Td" && m != null)
                {
                    float tx = float.Parse(w[0], CultureInfo.InvariantCulture), ty = float.Parse(w[1], CultureInfo.InvariantCulture);
                    m[4] += tx * m[0] + ty * m[2];
                    m[5] += tx * m[1] + ty * m[3];
                }
                else
                    continue;
                origins.Add(new PointF(m[4], m[5]));
            }
            return origins;
        }

        private static bool Near(Color a, Color b)
        {
            return Math.Abs(a.R - b.R) < 12 && Math.Abs(a.G - b.G) < 12 && Math.Abs(a.B - b.B) < 12;
        }

        private string Slip()
        {
            StringBuilder post = new StringBuilder("<printer><size>230:127</size><pic>bg.jpg</pic><kind>测试快递</kind>");
            StringBuilder order = new StringBuilder("<order>");
            for (int i = 0; i < Fields.Length; i++)
            {
                post.AppendFormat("<item><name>{0}_{1}</name><fontsize>16</fontsize><border>0</border><italic>0</italic><position>{2}</position></item>", Fields[i][0], i + 1, Fields[i][1]);
                order.AppendFormat("<item><name>{0}</name><rename>{0}{1}</rename></item>", Fields[i][0], i);
            }
            string path = TestShop.Output + "jpeg.lanvoza";
            this.files.Add(path);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
            using (Bitmap bg = new Bitmap(920, 508))
            using (MemoryStream jpeg = new MemoryStream())
            {
                Entry(zip, "post.xml", Encoding.UTF8.GetBytes(post + "</printer>"));
                Entry(zip, "orders.xml", Encoding.UTF8.GetBytes("<orders>" + order + "</order>" + order + "</order></orders>"));
                using (Graphics g = Graphics.FromImage(bg))
                    g.Clear(Color.FromArgb(250, 200, 120));
                bg.Save(jpeg, ImageFormat.Jpeg);
                Entry(zip, "bg.jpg", jpeg.ToArray());
            }
            return path;
        }

        /// <summary>
        /// Runs Program.Main on this thread. Modal dialogs go to onDialog and are closed; the first
        /// visible form that onForm closes or disposes ends the run. Returns the message boxes' texts.
        /// </summary>
        private static List<string> RunMain(string[] args, DialogResult answer, Action<Form> onDialog, Action<Form> onForm)
        {
            Exception error = null;
            DateTime end = DateTime.Now.AddSeconds(60);
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                List<Form> visible = new List<Form>();
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Visible)
                        visible.Add(f);
                }
                if (DateTime.Now > end)
                {
                    closer.Stop();
                    error = new TimeoutException("the program did not end; open: " + string.Join(", ", visible));
                    visible.ForEach(f => f.Dispose());
                    return;
                }
                if (visible.Count != 1 || visible[0].Modal)
                    return;
                closer.Stop();
                try
                {
                    onForm(visible[0]);
                }
                catch (Exception ex)
                {
                    error = ex;
                    visible[0].Dispose();
                }
                if (!visible[0].IsDisposed && visible[0].Visible)
                    closer.Start();
            };
            // The update dialog closes itself when its update thread ends; others are closed here.
            using (ModalDriver driver = new ModalDriver(answer, f =>
            {
                onDialog?.Invoke(f);
                if (!(f is UpdaterForm))
                    f.Close();
            }))
            {
                closer.Start();
                Program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
                closer.Dispose();
                if (error != null)
                    throw error;
                return driver.Messages;
            }
        }

        private static void Drop(Form form, string file)
        {
            DataObject data = new DataObject(DataFormats.FileDrop, new[] { file });
            TestShop.Call(form, "PrintData_DragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None));
        }

        private static IEnumerable<bool> Pixels(Bitmap picture, int x, int y, int width, int height, Func<Color, bool> test)
        {
            for (int i = x; i < x + width; i++)
                for (int j = y; j < y + height; j++)
                    yield return test(picture.GetPixel(i, j));
        }

        private string Write(string name, string text)
        {
            string path = TestShop.Output + name;
            File.WriteAllText(path, text);
            this.files.Add(path);
            return path;
        }

        private string Zip(string name, string post, string orders, bool picture)
        {
            string path = TestShop.Output + name;
            this.files.Add(path);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
            {
                if (post != null)
                    Entry(zip, "post.xml", Encoding.UTF8.GetBytes(post));
                Entry(zip, "orders.xml", Encoding.UTF8.GetBytes(orders));
                if (picture)
                {
                    using (Bitmap bg = new Bitmap(300, 200))
                    using (MemoryStream png = new MemoryStream())
                    {
                        using (Graphics g = Graphics.FromImage(bg))
                            g.Clear(Color.White);
                        bg.Save(png, ImageFormat.Png);
                        Entry(zip, "bg.png", png.ToArray());
                    }
                }
            }
            return path;
        }

        private static void Entry(ZipOutputStream zip, string name, byte[] data)
        {
            zip.PutNextEntry(new ZipEntry(name));
            zip.Write(data, 0, data.Length);
        }
    }
}
