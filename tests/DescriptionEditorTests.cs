using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The product description editor: the add and edit forms, opened from the main window, save
    /// the description that the editor page (editor/editor.html in the stand-in browser engine)
    /// returns.
    /// </summary>
    public class DescriptionEditorTests : IDisposable
    {
        private const string ShopName = "description-editor-test";
        private static readonly string Base = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

        public DescriptionEditorTests()
        {
            // Mono's WebBrowser reads this whenever one is made: "webkit" loads mono-webkit.dll.
            Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
            this.Dispose();
            Assert.True(LocalHelper.CreateShop(new ShopInfo { ShopName = ShopName, ServiceUrl = "", AdminName = "", Password = "", Key = "", IV = "", DomainName = "", ShopVersion = "", Enabled = true }));
            Directory.CreateDirectory(Base + "shop/" + ShopName + "/images");
            File.Copy(Base + "template/Data.mdb", Base + "shop/" + ShopName + "/Data.mdb");
        }

        [Fact]
        public void AddProductStoresTheEditorPagesContent()
        {
            Drive("addProduct_Click", EventArgs.Empty, form =>
            {
                Get<TextBox>(form, "txtProductName").Text = "描述测试商品";
                Get<TextBox>(form, "txtStock").Text = "5";
                Get<TextBox>(form, "txtSalePrice").Text = "9.5";
            });

            DataTable products = ShopHelper.GetProducts(ShopName, new ProductQuery()).Tables[0];
            Assert.Equal(1, products.Rows.Count);
            ProductInfo product = ShopHelper.GetProduct((int)products.Rows[0]["ProductId"], ShopName);
            Assert.Equal("描述测试商品", product.ProductName);
            // The editable area of the shipped page starts empty.
            Assert.Equal(string.Empty, product.Description);
        }

        [Fact]
        public void EditProductKeepsTheStoredDescription()
        {
            const string description = "<p class=\"intro\">原来的描述</p>";
            ProductInfo added = new ProductInfo();
            added.ProductName = "旧名称";
            added.SKU = "DESC-1";
            added.Stock = 2;
            added.SalePrice = 3m;
            added.Description = description;
            added.AddedDate = DateTime.Now;
            added.DataFrom = ProductFrom.Add;
            added.DataFromId = string.Empty;
            Assert.True(ShopHelper.AddProduct(ShopName, added));

            // Double-clicks the product's row, as the owner does to edit it.
            Drive("dgProducts_CellDoubleClick", new DataGridViewCellEventArgs(1, 0), form =>
            {
                Get<TextBox>(form, "txtProductName").Text = "新名称";
            });

            DataTable products = ShopHelper.GetProducts(ShopName, new ProductQuery()).Tables[0];
            ProductInfo product = ShopHelper.GetProduct((int)products.Rows[0]["ProductId"], ShopName);
            Assert.Equal("新名称", product.ProductName);
            Assert.Equal(description, product.Description);
        }

        /// <summary>
        /// Opens the shop in the main window and calls its handler; in the product form that opens,
        /// waits for the editor page, fills the inputs, clicks save and closes the form if it is
        /// still open. Fails on any message box.
        /// </summary>
        private static void Drive(string handler, EventArgs args, Action<Form> fill)
        {
            Exception error = null;
            using (MainForm main = new MainForm())
            using (ModalDriver driver = new ModalDriver(DialogResult.OK, form =>
            {
                try
                {
                    WebBrowser browser = Get<WebBrowser>(form, "webBrowserProductDescription");
                    Assert.True(ModalDriver.WaitUntil(() => browser.Document != null));
                    fill(form);
                    Get<Button>(form, "btnSave").PerformClick();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (form.Visible)
                {
                    form.Close();
                }
            }))
            {
                main.CreateControl();
                Call(main, "LoadShop", ShopName);
                Call(main, handler, main, args);
                if (error != null)
                {
                    throw error;
                }
                Assert.Empty(driver.Messages);
            }
        }

        private static T Get<T>(object target, string field)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
                if (info != null)
                {
                    return (T)info.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        private static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        public void Dispose()
        {
            LocalHelper.DeleteShop(ShopName);
            if (Directory.Exists(Base + "shop/" + ShopName))
            {
                Directory.Delete(Base + "shop/" + ShopName, true);
            }
        }
    }
}
