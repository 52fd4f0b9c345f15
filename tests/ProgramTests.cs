using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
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
        private readonly List<string> files = new List<string>();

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
            TestShop.Call(form, "frmMain_DragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None));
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
