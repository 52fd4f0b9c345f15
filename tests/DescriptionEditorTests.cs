/*
 * Exercises the product add and edit forms through MainForm's private handlers, reached by
 * reflection, so a form opens as it does from the main window. The constructor makes a shop with
 * empty connection fields and a folder holding a copy of the template database; Dispose, also run
 * at the start of the constructor, removes both, so each test begins with an empty shop. Drive
 * runs a handler under a ModalDriver that answers boxes with OK, collects their texts and hands
 * the product form to the test body, rethrowing a failure from inside the dialog after the dialog
 * has closed. Save waits for the editor page before clicking, as the description is read from that
 * page.
 */
using System;
using System.Collections.Generic;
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
            // Removes a shop left by an aborted earlier run, so CreateShop below does not meet an
            // existing name.
            this.Dispose();
            // Every connection field is empty; nothing in these tests calls the shop service.
            Assert.True(LocalHelper.CreateShop(new ShopInfo { ShopName = ShopName, ServiceUrl = "", AdminName = "", Password = "", Key = "", IV = "", DomainName = "", ShopVersion = "", Enabled = true }));
            Directory.CreateDirectory(Base + "shop/" + ShopName + "/images");
            File.Copy(Base + "template/Data.mdb", Base + "shop/" + ShopName + "/Data.mdb");
        }

        [Fact]
        public void AddProductStoresTheEditorPagesContentAfterAMessage()
        {
            // The first save has no product name and shows one box; the name, stock and price are
            // then set and the second save stores the product.
            List<string> messages = Drive("addProduct_Click", EventArgs.Empty, form =>
            {
                // The description goes into the page by calling its SetContents script, not
                // through a control on the form.
                Page(form).InvokeScript("SetContents", new object[] { "<p>新描述</p>" });
                // A message box disables the form, and Mono then reloads the editor page.
                Save(form);
                Get<TextBox>(form, "txtProductName").Text = "描述测试商品";
                Get<TextBox>(form, "txtStock").Text = "5";
                Get<TextBox>(form, "txtSalePrice").Text = "9.5";
                // Second save after the reload; the asserted description below shows the content
                // set before the box survived it.
                Save(form);
            });

            // Only the empty-name box; the successful save shows none.
            Assert.Equal(new[] { "请输入商品名称" }, messages);
            DataTable products = ShopHelper.GetProducts(ShopName, new ProductQuery()).Tables[0];
            // The shop began empty, so its single row is the product just added.
            Assert.Equal(1, products.Rows.Count);
            ProductInfo product = ShopHelper.GetProduct((int)products.Rows[0]["ProductId"], ShopName);
            Assert.Equal("描述测试商品", product.ProductName);
            Assert.Equal("<p>新描述</p>", product.Description);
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
            // Stored straight through ShopHelper so the edit form opens on a row whose description
            // has an attribute with quotes.
            Assert.True(ShopHelper.AddProduct(ShopName, added));

            // Double-clicks the product's row, as the owner does to edit it.
            List<string> messages = Drive("dgProducts_CellDoubleClick", new DataGridViewCellEventArgs(1, 0), form =>
            {
                // Clearing the name makes the first save fail with a box; the second save with a
                // new name must keep the description that was loaded from the database.
                Get<TextBox>(form, "txtProductName").Text = string.Empty;
                Save(form);
                Get<TextBox>(form, "txtProductName").Text = "新名称";
                Save(form);
            });

            Assert.Equal(new[] { "请输入商品名称" }, messages);

            DataTable products = ShopHelper.GetProducts(ShopName, new ProductQuery()).Tables[0];
            ProductInfo product = ShopHelper.GetProduct((int)products.Rows[0]["ProductId"], ShopName);
            Assert.Equal("新名称", product.ProductName);
            // The quoted class attribute must come back unchanged through the editor page.
            Assert.Equal(description, product.Description);
        }

        /// <summary>
        /// Opens the shop in the main window and calls its handler; hands the product form that
        /// opens to act, then closes the form if it is still open.
        /// Message boxes are answered OK; returns their texts.
        /// </summary>
        private static List<string> Drive(string handler, EventArgs args, Action<Form> act)
        {
            // A failure inside the callback happens while the dialog is shown; it is kept here and
            // rethrown after the handler returns, so an assertion inside the dialog still fails
            // the test.
            Exception error = null;
            using (MainForm main = new MainForm())
            using (ModalDriver driver = new ModalDriver(DialogResult.OK, form =>
            {
                try
                {
                    act(form);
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
                // Creates the main window's handle without showing it.
                main.CreateControl();
                // LoadShop and the handler are private and are invoked by reflection with these
                // arguments.
                Call(main, "LoadShop", ShopName);
                Call(main, handler, main, args);
                if (error != null)
                {
                    throw error;
                }
                return driver.Messages;
            }
        }

        /// <summary>The editor page once it has loaded, as a user's click comes later.</summary>
        private static HtmlDocument Page(Form form)
        {
            WebBrowser browser = Get<WebBrowser>(form, "webBrowserProductDescription");
            // WaitUntil with its default timeout; if the document never appears the assertion
            // fails.
            Assert.True(ModalDriver.WaitUntil(() => browser.Document != null));
            return browser.Document;
        }

        private static void Save(Form form)
        {
            Page(form);
            Get<Button>(form, "btnSave").PerformClick();
        }

        private static T Get<T>(object target, string field)
        {
            // Walks up the base types, because GetField with NonPublic does not return private
            // fields declared on a base class.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
                if (info != null)
                {
                    return (T)info.GetValue(target);
                }
            }
            // Reached only when no type in the chain declares the field.
            throw new MissingFieldException(target.GetType().Name, field);
        }

        private static void Call(object target, string method, params object[] args)
        {
            // Searches only the exact runtime type; an overloaded name would make GetMethod throw
            // AmbiguousMatchException.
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
