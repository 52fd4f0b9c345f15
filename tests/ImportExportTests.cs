/*
 * Round-trips products between two test shops through the export and import dialogs, and collects
 * the messages those dialogs show on bad input. Each test builds a form, presets the paths in its
 * file or folder dialog, and hands it to Run. Run shows the form modally, runs the test's action
 * once the form is on screen, closes it, and returns the message box texts. Export checks go
 * through ExportChecks, which cancels the folder prompt so that nothing is written. xUnit makes a
 * new instance for each test, so the constructor and Dispose give every test a fresh picture and
 * an empty output folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The four export dialogs and the four import dialogs, driven under Xvfb: products of one
    /// test shop go out through a To* form into a folder and come back into a second test shop
    /// through the matching From* form; then the checks the forms make on bad input.
    /// </summary>
    public sealed class ImportExportTests : IDisposable
    {
        private readonly TestShop source = new TestShop();
        private readonly TestShop target = new TestShop();
        /// <summary>
        /// Both folders sit under one fixed name, so Dispose removing workDir also removes outDir
        /// and the picture.
        /// </summary>
        private readonly string workDir = TestShop.Output + "ietest";
        private readonly string outDir = TestShop.Output + "ietest/out";
        /// <summary>
        /// Bytes of the JPEG written by the constructor; every imported image must match them byte
        /// for byte.
        /// </summary>
        private readonly byte[] image;

        public ImportExportTests()
        {
            Directory.CreateDirectory(this.outDir);
            string picture = this.workDir + "/pic.jpg";
            using (Bitmap bitmap = new Bitmap(8, 8))
            {
                bitmap.SetPixel(1, 1, Color.Red);
                bitmap.Save(picture, ImageFormat.Jpeg);
            }
            this.image = File.ReadAllBytes(picture);
            // All three products share the picture. The third is never ticked, so an export that
            // passes only the checked rows must leave it out.
            this.source.Add("测试包A", 12.5m, picture);
            this.source.Add("测试包B", 30m, picture);
            this.source.Add("未选中", 1m, picture);
        }

        public void Dispose()
        {
            this.source.Dispose();
            this.target.Dispose();
            Directory.Delete(this.workDir, true);
        }

        [Theory]
        [InlineData(typeof(ToLanvozaForm), typeof(FromLanvozaForm), "*.mdb")]
        [InlineData(typeof(ToTaobaoForm), typeof(FromTaobaoForm), "*.csv")]
        [InlineData(typeof(ToPaipaiForm), typeof(FromPaipaiForm), "*.csv")]
        [InlineData(typeof(ToEbayForm), typeof(FromEbayForm), "*.csv")]
        public void CheckedProductsGoOutAndComeBackIntoAnotherShop(Type exportType, Type importType, string pattern)
        {
            using (MainForm main = this.source.OpenMain())
            {
                Form export = (Form)Activator.CreateInstance(exportType, this.source.Name, Checked(main, "测试包A", "测试包B"));
                // The Lanvoza form has no post fee box. The three CSV forms get 7.5, which must
                // later appear in the written file.
                if (exportType != typeof(ToLanvozaForm))
                    TestShop.Get<TextBox>(export, "txtPostFee").Text = "7.5";
                TestShop.Get<FolderBrowserDialog>(export, "exportFolderBrowser").SelectedPath = this.outDir;
                // The folder prompt is accepted with outDir preset. An empty message list means
                // the export raised no warning.
                Assert.Empty(Run(export, () => Click(export, "btnExport")));
            }
            // Single fails if the export wrote no file matching the pattern, or more than one; a
            // readme must also be written beside it.
            string file = Directory.GetFiles(this.outDir, pattern).Single();
            Assert.True(File.Exists(this.outDir + "/说明.txt"));
            if (pattern == "*.csv")
                Assert.Contains("7.5", File.ReadAllText(file));

            using (MainForm main = this.target.OpenMain())
            {
                Form import = (Form)Activator.CreateInstance(importType, this.target.Name);
                // The import forms open their file prompt while loading. Presetting FileName lets
                // Run accept it, so the preview list is already filled when the action runs, and
                // its two rows show the unticked product stayed out.
                TestShop.Get<OpenFileDialog>(import, "openCSVDialog").FileName = file;
                Assert.Empty(Run(import, () =>
                {
                    Assert.Equal(2, TestShop.Get<ListView>(import, "lvProducts").Items.Count);
                    Click(import, "btnImport");
                }, main));
                // The owner's grid is reloaded with the imported products.
                Assert.Equal(new[] { "测试包A", "测试包B" }, TestShop.Names(main));
            }
            // Each stored product is read back in full: its price must follow its name, and its
            // image must have been copied into the target shop's images folder with unchanged
            // bytes.
            foreach (DataRow row in ShopHelper.GetProducts(this.target.Name, new ProductQuery()).Tables[0].Rows)
            {
                ProductInfo product = ShopHelper.GetProduct(Convert.ToInt32(row["ProductId"]), this.target.Name);
                Assert.Equal(product.ProductName == "测试包A" ? 12.5m : 30m, product.SalePrice);
                Assert.StartsWith(this.target.Folder + "images/", product.InFocusImageUrl);
                Assert.Equal(this.image, File.ReadAllBytes(product.InFocusImageUrl));
            }
        }

        [Fact]
        public void ImportsTakeEmptyOrDecimalWeightsAndAQuotedEmptyStock()
        {
            // Paipai: tab-separated, name in field 1, weight in 6, price in 10. Ebay: comma-separated,
            // name, days, stock, sale type, start price, price, then 83 more fields ending ",,0,0,0,0,0".
            Func<string, string, string> paipaiRow = (name, weight) => string.Join("\t", Enumerable.Range(0, 31).Select(i => i == 1 ? name : i == 6 ? weight : i == 10 ? "9.5" : ""));
            string paipai = this.outDir + "/pp.csv", ebay = this.outDir + "/eb.csv";
            File.WriteAllLines(paipai, new[] { string.Join("\t", Enumerable.Range(0, 31)), paipaiRow("空重", ""), paipaiRow("小数", "1.6") });
            // Range(6, 83) yields 6 to 88, and only 84 to 88 give "0", so 78 empty fields come
            // before the five zeros that end the record. The stock field is a quoted empty string.
            File.WriteAllLines(ebay, new[] { "header", "\"无库存\",7,\"\",1,0,12.5," + string.Join(",", Enumerable.Range(6, 83).Select(i => i < 84 ? "" : "0")) });
            foreach (Form import in new Form[] { new FromPaipaiForm(this.target.Name), new FromEbayForm(this.target.Name) })
            {
                using (MainForm main = this.target.OpenMain())
                {
                    TestShop.Get<OpenFileDialog>(import, "openCSVDialog").FileName = import is FromPaipaiForm ? paipai : ebay;
                    Assert.Empty(Run(import, () => Click(import, "btnImport"), main));
                }
            }
            Dictionary<string, ProductInfo> stored = ShopHelper.GetProducts(this.target.Name, new ProductQuery()).Tables[0].Rows.Cast<DataRow>()
                .Select(r => ShopHelper.GetProduct(Convert.ToInt32(r["ProductId"]), this.target.Name)).ToDictionary(p => p.ProductName);
            // An empty weight is stored as no weight. The weight 1.6 is stored as 2, so a decimal
            // weight is rounded rather than cut to 1.
            Assert.Null(stored["空重"].Weight);
            Assert.Equal(2, stored["小数"].Weight);
            // The quoted empty stock becomes no stock. The price comes from the sixth field, not
            // from the start price of 0 just before it.
            Assert.Null(stored["无库存"].Stock);
            Assert.Equal(12.5m, stored["无库存"].SalePrice);
        }

        [Fact]
        public void TaobaoExportChecksBidStepGroupBuyAndFreight()
        {
            // The four messages come from the first four clicks: a bad bid step at sale type 0, a
            // bad group price at sale type 2, then, with that price fixed, the group-buy minimum
            // quantity check, then the freight check at sale type 1. Setting txtKuaidiFee in the
            // fifth case passes every check, so that click reaches the cancelled folder prompt and
            // shows nothing.
            Assert.Equal(new[] { "请输入有效的加价幅度!", "请输入有效的团购价!", "团购最小数量必须大于1!", "您选择了买家承担运费，您至少需要设置一种运费!" },
                this.ExportChecks(typeof(ToTaobaoForm),
                    f => { Select(f, "dropSaleType", 0); TestShop.Get<TextBox>(f, "txtAddMoney").Text = "abc"; },
                    f => { Select(f, "dropSaleType", 2); TestShop.Get<TextBox>(f, "txtGroupPrice").Text = "x"; },
                    f => TestShop.Get<TextBox>(f, "txtGroupPrice").Text = "9",
                    f => Select(f, "dropSaleType", 1),
                    f => TestShop.Get<TextBox>(f, "txtKuaidiFee").Text = "8"));
        }

        [Fact]
        public void PaipaiExportChecksBidStepAndFreight()
        {
            // The second case fixes the bid step, which lets the freight check report. Setting
            // txtKuaidiFee lets the last click pass both checks.
            Assert.Equal(new[] { "请输入有效的加价幅度!", "您选择了买家承担运费，您至少需要设置一种运费!" },
                this.ExportChecks(typeof(ToPaipaiForm),
                    f => { Select(f, "dropSaleType", 0); TestShop.Get<TextBox>(f, "txtAddMoney").Text = "abc"; },
                    f => TestShop.Get<TextBox>(f, "txtAddMoney").Text = "2",
                    f => TestShop.Get<TextBox>(f, "txtKuaidiFee").Text = "8"));
        }

        [Fact]
        public void EbayExportChecksStartPriceAndFreight()
        {
            Assert.Equal(new[] { "请输入有效的起拍价!", "您选择了买家承担运费，您至少需要设置一种运费!" },
                this.ExportChecks(typeof(ToEbayForm),
                    f => { Select(f, "dropSaleType", 0); TestShop.Get<TextBox>(f, "txtStartPrice").Text = "abc"; },
                    f => TestShop.Get<TextBox>(f, "txtStartPrice").Text = "2",
                    f => TestShop.Get<TextBox>(f, "txtEmsFee").Text = "8"));
        }

        [Fact]
        public void LanvozaExportWritesNothingWithoutAFolder()
        {
            // A single empty case goes straight to the cancelled folder prompt, leaving no message
            // and no file.
            Assert.Empty(this.ExportChecks(typeof(ToLanvozaForm), f => { }));
        }

        [Fact]
        public void FormsCloseWhenTheShopIsGone()
        {
            foreach (Type type in new[] { typeof(ToLanvozaForm), typeof(ToTaobaoForm), typeof(ToPaipaiForm), typeof(ToEbayForm) })
            {
                // No shop of that name exists, so each form shows one message and closes itself
                // during Load. The action is null, and the closed flag keeps the Shown handler
                // from touching the form.
                Assert.Equal(new[] { "当前店铺不存在或已被删除，导出窗口将自动关闭!" }, Run((Form)Activator.CreateInstance(type, "ietest_gone", new List<DataGridViewRow>()), null));
            }
            foreach (Type type in new[] { typeof(FromLanvozaForm), typeof(FromTaobaoForm), typeof(FromPaipaiForm), typeof(FromEbayForm) })
            {
                Assert.Equal(new[] { "当前店铺不存在或已被删除，导入窗口将自动关闭!" }, Run((Form)Activator.CreateInstance(type, "ietest_gone"), null));
            }
        }

        [Fact]
        public void ImportFormsCloseWhenNoFileIsChosen()
        {
            foreach (Type type in new[] { typeof(FromLanvozaForm), typeof(FromTaobaoForm), typeof(FromPaipaiForm), typeof(FromEbayForm) })
            {
                Form import = (Form)Activator.CreateInstance(type, this.target.Name);
                // With pickFile false the open-file prompt is cancelled. The form must then close
                // silently before its action runs, because the action fails on purpose.
                Assert.Empty(Run(import, () => Assert.True(false, type.Name + " stayed open"), null, false));
                Assert.Equal(0, TestShop.Get<ListView>(import, "lvProducts").Items.Count);
            }
        }

        [Fact]
        public void TaobaoImportAsksForTheImagesFolder()
        {
            string file = this.outDir + "/tb.csv";
            File.WriteAllText(file, "宝贝名称\n");
            Form import = new FromTaobaoForm(this.target.Name);
            TestShop.Get<OpenFileDialog>(import, "openCSVDialog").FileName = file;
            // The question is answered Yes, after which the form must close without running the
            // action.
            List<string> messages = Run(import, () => Assert.True(false, "stayed open"), null, true, DialogResult.Yes);
            Assert.Equal(new[] { "请确定你要导入的淘宝数据的图片文件夹为images,否则图片将不会导入到助理中,是否改名以后再导？" }, messages);
        }

        /// <summary>
        /// Opens the export form on one checked product, runs each case followed by a click on
        /// export with the folder prompt cancelled, and returns the messages shown; nothing may be
        /// written.
        /// </summary>
        private List<string> ExportChecks(Type type, params Action<Form>[] cases)
        {
            List<string> messages;
            using (MainForm main = this.source.OpenMain())
            {
                Form export = (Form)Activator.CreateInstance(type, this.source.Name, Checked(main, "测试包A"));
                TestShop.Get<FolderBrowserDialog>(export, "exportFolderBrowser").SelectedPath = this.outDir;
                // The cases run in order on one open form, so each case builds on the settings the
                // earlier cases left.
                messages = Run(export, () =>
                {
                    foreach (Action<Form> step in cases)
                    {
                        step(export);
                        Click(export, "btnExport");
                    }
                }, null, false);
            }
            Assert.Empty(Directory.GetFileSystemEntries(this.outDir));
            return messages;
        }

        /// <summary>The main window's checked rows after ticking the named products, as its menus pass them.</summary>
        private static IList<DataGridViewRow> Checked(MainForm main, params string[] names)
        {
            // Convert.ToInt32 reads the check cell as 1 when ticked and as 0 for false or an unset
            // null cell.
            TestShop.Check(main, names);
            return TestShop.Get<DataGridView>(main, "dgProducts").Rows.Cast<DataGridViewRow>().Where(r => Convert.ToInt32(r.Cells[0].Value) == 1).ToList();
        }

        /// <summary>
        /// Shows the form modally (owned by owner), runs act once it is shown and closes it after.
        /// File and folder prompts are accepted as preset (or cancelled); message boxes are
        /// answered with answer and their texts returned.
        /// </summary>
        private static List<string> Run(Form form, Action act, Form owner = null, bool pickFile = true, DialogResult answer = DialogResult.OK)
        {
            Exception failure = null;
            bool closed = false;
            // The closed flag is set when the form closes itself, as happens when Load rejects a
            // missing shop or an unchosen file.
            form.FormClosed += (s, e) => closed = true;
            // Mono raises Shown even after Load has closed the form.
            form.Shown += (s, e) => form.BeginInvoke(new Action(() =>
            {
                // The action was posted with BeginInvoke, so it runs from the message loop after
                // Shown has returned. A form already closed during Load is skipped.
                if (closed)
                    return;
                try
                {
                    if (act != null)
                        act();
                }
                catch (Exception ex)
                {
                    // Catching the exception lets Close still run, so ShowDialog returns. The
                    // exception is rethrown once the dialog is gone, wrapped with the form's type
                    // name.
                    failure = ex;
                }
                form.Close();
            }));
            // The callback handles every modal window except the form itself. With pickFile false
            // it cancels. A dialog with an Open button is clicked through, so its preset file name
            // is used. Any other dialog, such as the folder prompt, is closed with OK.
            using (ModalDriver driver = new ModalDriver(answer, dialog =>
            {
                if (dialog == form)
                    return;
                Button open = dialog.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Open");
                if (!pickFile)
                    dialog.DialogResult = DialogResult.Cancel;
                else if (open != null)
                    open.PerformClick();
                else
                    dialog.DialogResult = DialogResult.OK;
            }))
            {
                // ShowDialog blocks until the posted action closes the form. A form shown modally
                // is only hidden when it closes, so it is disposed here.
                form.ShowDialog(owner);
                form.Dispose();
                if (failure != null)
                    throw new Exception("in " + form.GetType().Name, failure);
                return driver.Messages;
            }
        }

        private static void Select(Form form, string comboBox, int index)
        {
            TestShop.Get<ComboBox>(form, comboBox).SelectedIndex = index;
        }

        private static void Click(Form form, string button)
        {
            TestShop.Get<Button>(form, button).PerformClick();
        }
    }
}
