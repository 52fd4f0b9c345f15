/*
 * Tests MainForm's search and edit dialogs on a local shop built for each test, with a random
 * name, a template database, two categories, two brands and three products stored as if
 * downloaded, each product id recorded by name in ids. Search and Edit open a dialog by calling a
 * private MainForm handler through reflection and pass it to Drive, which answers message boxes
 * with OK, collects their texts, cancels a dialog left open and rethrows a failure from inside the
 * dialog once the modal call has returned. Product names read from the grid are sorted ordinally
 * and joined into one string, so an expected set and a result compare with a single equality.
 * Dispose deletes the record and the folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The main window's product search (SelectProductForm) and product edit (EditProductForm, opened
    /// by a double click on a grid row), driven under Xvfb for a shop made for each test. The edit
    /// dialog's editor page needs the stand-in browser engine, which Mono loads only when
    /// MONO_BROWSER_ENGINE=webkit; it is set here for this process.
    /// </summary>
    public class EditAndSearchTests : IDisposable
    {
        /// <summary>
        /// Eight hex digits of a new GUID give each test instance its own shop name, so a leftover
        /// shop from another run does not clash.
        /// </summary>
        private readonly string shopName = "es" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string shopFolder;
        private readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public EditAndSearchTests()
        {
            Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
            string output = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            this.shopFolder = output + "shop/" + this.shopName;
            Directory.CreateDirectory(this.shopFolder + "/images");
            File.Copy(output + "template/Data.mdb", this.shopFolder + "/Data.mdb");
            ShopInfo shop = new ShopInfo();
            shop.ShopName = this.shopName;
            shop.ServiceUrl = "http://127.0.0.1:1/api.asmx";
            // One chained assignment sets all six of these fields to "x".
            shop.AdminName = shop.Password = shop.Key = shop.IV = shop.DomainName = shop.ShopVersion = "x";
            Assert.True(LocalHelper.CreateShop(shop));

            ShopHelper.UpdateCategories(TestShop.Lookup("Categories", "CategoryId", "CategoryName", "ParentCategoryId", "Depth", "DisplaySequence",
                new object[] { 1, "箱包", DBNull.Value, 1, 1 }, new object[] { 2, "钱包", DBNull.Value, 1, 2 }), this.shopName);
            ShopHelper.UpdateBrandCategories(TestShop.Lookup("BrandCategories", "BrandId", "BrandName",
                new object[] { 1, "甲牌" }, new object[] { 2, "乙牌" }), this.shopName);
            // Categories and brands per product: 红色手袋 1/1, 蓝色钱包 2/2, 红色钱包 2/1. So category 2 finds
            // both wallets and brand 1 finds the two red products, as the search test expects.
            this.Add("红色手袋", "A-100", 1, 1);
            this.Add("蓝色钱包", "B-200", 2, 2);
            this.Add("红色钱包", "C-300", 2, 1);
        }

        public void Dispose()
        {
            LocalHelper.DeleteShop(this.shopName);
            // Deleted without an existence check; the constructor always creates the folder.
            Directory.Delete(this.shopFolder, true);
        }

        [Fact]
        public void SearchFillsTheOwnersGridByNameSkuCategoryAndBrand()
        {
            using (MainForm main = this.OpenMain())
            {
                // The name filter matches the substring 红色 in two names; "B-2" finds B-200, so SKU
                // search matches part of a SKU.
                Assert.Equal(Sorted("红色手袋", "红色钱包"), this.Search(main, dialog => Get<TextBox>(dialog, "txtProductName").Text = "红色"));
                Assert.Equal(Sorted("蓝色钱包"), this.Search(main, dialog => Get<TextBox>(dialog, "txtSKU").Text = "B-2"));
                // SelectedValue selects by id, using the category and brand ids set up in the
                // constructor.
                Assert.Equal(Sorted("蓝色钱包", "红色钱包"), this.Search(main, dialog => Get<ComboBox>(dialog, "dropCategories").SelectedValue = 2));
                Assert.Equal(Sorted("红色手袋", "红色钱包"), this.Search(main, dialog => Get<ComboBox>(dialog, "dropBrandCategories").SelectedValue = 1));
                // With no input set, the search returns all three products.
                Assert.Equal(Sorted("红色手袋", "蓝色钱包", "红色钱包"), this.Search(main, null));
            }
        }

        [Fact]
        public void EditSavesTheChangesWithItsOwnSkuAndTheGridReloads()
        {
            using (MainForm main = this.OpenMain())
            {
                List<string> messages = new List<string>();
                Form dialog = this.Edit(main, "红色手袋", messages, form =>
                {
                    // The dialog opens on the stored SKU and category before anything is changed.
                    Assert.Equal("A-100", Get<TextBox>(form, "txtSKU").Text);
                    Assert.Equal(1, Get<ComboBox>(form, "dropCategories").SelectedValue);
                    Get<TextBox>(form, "txtProductName").Text = "绿色手袋";
                    Get<TextBox>(form, "txtSalePrice").Text = "88.5";
                    Get<Button>(form, "btnSave").PerformClick();
                });
                Assert.Empty(messages);
                // A successful save closes with OK, and the reloaded grid shows the new name in
                // place of the old.
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(Sorted("红色钱包", "蓝色钱包", "绿色手袋"), Sorted(Names(main).ToArray()));
            }

            ProductInfo stored = ShopHelper.GetProduct(this.ids["红色手袋"], this.shopName);
            Assert.Equal("绿色手袋", stored.ProductName);
            Assert.Equal(88.5m, stored.SalePrice);
            // SKU, brand, the downloaded origin and its id all survive the edit.
            Assert.Equal("A-100", stored.SKU);
            Assert.Equal(1, stored.BrandId);
            Assert.Equal(ProductFrom.DownLoad, stored.DataFrom);
            Assert.Equal("A-100", stored.DataFromId);
        }

        [Fact]
        public void EditRefusesAnotherProductsSkuAndBadNumbers()
        {
            using (MainForm main = this.OpenMain())
            {
                List<string> messages = new List<string>();
                Form dialog = this.Edit(main, "红色手袋", messages, form =>
                {
                    TextBox sku = Get<TextBox>(form, "txtSKU");
                    Button save = Get<Button>(form, "btnSave");
                    // B-200 belongs to the blue wallet, so the first save meets the duplicate-SKU
                    // check; each later save corrects the previous field and breaks one more.
                    sku.Text = "B-200";
                    save.PerformClick();
                    sku.Text = "A-100";
                    // Stock must be an integer; "3件" is refused.
                    Get<TextBox>(form, "txtStock").Text = "3件";
                    save.PerformClick();
                    Get<TextBox>(form, "txtStock").Text = "3";
                    // The test expects "1,5" to be refused as a cost price.
                    Get<TextBox>(form, "txtCostPrice").Text = "1,5";
                    save.PerformClick();
                });
                // Three saves, three boxes, in this order.
                Assert.Equal(new[] { "货号不能和其他商品的货号相同", "库存量应输入整数", "成本价应输入实数数" }, messages);
                // No save succeeded, so the dialog never closed with OK and the stored SKU is
                // unchanged.
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
            }
            Assert.Equal("A-100", ShopHelper.GetProduct(this.ids["红色手袋"], this.shopName).SKU);
        }

        /// <summary>
        /// Opens the search dialog from the main window's button, lets fill set its inputs, clicks
        /// 查询 and returns the product names the grid then shows, sorted.
        /// </summary>
        private string Search(MainForm main, Action<Form> fill)
        {
            // The search's box texts are discarded; only the grid afterwards is checked.
            Drive(new List<string>(), dialog =>
            {
                fill?.Invoke(dialog);
                Get<Button>(dialog, "btnSearch").PerformClick();
            }, () => Call(main, "toolSelectProduct_Click", main, EventArgs.Empty));
            // Read after the dialog has closed and the main grid has been refilled.
            return Sorted(Names(main).ToArray());
        }

        /// <summary>
        /// Double-clicks the product's grid row, waits in the edit dialog until the editor page
        /// has loaded, runs act, cancels the dialog if still open and returns it.
        /// </summary>
        private Form Edit(MainForm main, string name, List<string> messages, Action<Form> act)
        {
            DataGridView grid = Get<DataGridView>(main, "dgProducts");
            // Index of the row in the grid's current order, which is the row the double click
            // targets.
            int row = Names(main).IndexOf(name);
            Form edit = null;
            Drive(messages, dialog =>
            {
                edit = dialog;
                WebBrowser browser = Get<WebBrowser>(dialog, "webBrowserProductDescription");
                // Save depends on the editor page, so act waits for its document, at most 5000 ms.
                Assert.True(ModalDriver.WaitUntil(() => browser.Document != null, 5000), "the editor page did not load");
                act(dialog);
            }, () => Call(main, "dgProducts_CellDoubleClick", grid, new DataGridViewCellEventArgs(1, row)));
            // Returned after the dialog has closed, so the caller can read its DialogResult.
            return edit;
        }

        /// <summary>
        /// Runs open, which shows a modal dialog; in it runs act, then cancels it if still open.
        /// Message boxes are answered OK and their texts added to messages.
        /// </summary>
        private static void Drive(List<string> messages, Action<Form> act, Action open)
        {
            Exception error = null;
            using (ModalDriver driver = new ModalDriver(DialogResult.OK, dialog =>
            {
                try
                {
                    act(dialog);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (dialog.Visible)
                {
                    // Ends the modal loop even when a failure left the dialog disabled.
                    dialog.DialogResult = DialogResult.Cancel;
                }
            }))
            {
                // Shows the dialog modally and returns once the callback has ended it.
                open();
                // Copied before the driver is disposed.
                messages.AddRange(driver.Messages);
            }
            if (error != null)
            {
                // ExceptionDispatchInfo rethrows with the stack trace from inside the dialog kept.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        private MainForm OpenMain()
        {
            MainForm main = new MainForm();
            // Creates the handle without showing the window; LoadShop then fills dgProducts for
            // this shop.
            main.CreateControl();
            Call(main, "LoadShop", this.shopName);
            return main;
        }

        private static List<string> Names(MainForm main)
        {
            // Each row is bound to a DataRowView; names are read from its ProductName column in
            // grid order.
            return Get<DataGridView>(main, "dgProducts").Rows.Cast<DataGridViewRow>()
                .Select(r => (string)((DataRowView)r.DataBoundItem)["ProductName"]).ToList();
        }

        private static string Sorted(params string[] names)
        {
            // Ordinal order does not depend on culture, so the same set of names always gives the
            // same string.
            return string.Join(",", names.OrderBy(n => n, StringComparer.Ordinal));
        }

        private void Add(string name, string sku, int categoryId, int brandId)
        {
            ProductInfo product = new ProductInfo();
            product.ProductName = name;
            product.SKU = sku;
            product.CategoryId = categoryId;
            product.BrandId = brandId;
            product.SalePrice = 10m;
            product.Stock = 5;
            product.Description = "<p>" + name + "</p>";
            product.AddedDate = DateTime.Now;
            // As if downloaded, so that an edit keeping where it came from is seen.
            product.DataFrom = ProductFrom.DownLoad;
            product.DataFromId = sku;
            Assert.True(ShopHelper.AddProduct(this.shopName, product));
            // The SKU query finds the new row so its id can be recorded; the three SKUs share no
            // prefix, so Rows[0] is this product.
            DataTable found = ShopHelper.GetProducts(this.shopName, new ProductQuery { SKU = sku }).Tables[0];
            this.ids[name] = (int)found.Rows[0]["ProductId"];
        }

        private static T Get<T>(object target, string field)
        {
            Type type = target.GetType();
            // Walks up base types until one declares the private field, since GetField does not
            // return private fields of a base class.
            while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static void Call(object target, string method, params object[] args)
        {
            // Invokes a private method declared on the exact runtime type.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }
    }
}
