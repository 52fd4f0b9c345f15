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
    /// A shop as the program creates it (LocalHelper.CreateShop, template/Data.mdb copied to
    /// shop/Name/Data.mdb, shop/Name/images/), with helpers to add products, open the main window
    /// on it and reach the forms' private members. Dispose removes the shop and its folder.
    /// </summary>
    public sealed class TestShop : IDisposable
    {
        public static readonly string Output = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

        public readonly string Name = "pb" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly string Folder;

        public TestShop(ShopInfo shop = null)
        {
            this.Folder = Output + "shop/" + this.Name + "/";
            Directory.CreateDirectory(this.Folder + "images");
            File.Copy(Output + "template/Data.mdb", this.Folder + "Data.mdb");
            if (shop == null)
            {
                shop = new ShopInfo();
                shop.ServiceUrl = "http://127.0.0.1:1/api.asmx";
                shop.AdminName = shop.Password = shop.Key = shop.IV = shop.DomainName = shop.ShopVersion = "x";
            }
            shop.ShopName = this.Name;
            Assert.True(LocalHelper.CreateShop(shop));
        }

        public void Dispose()
        {
            LocalHelper.DeleteShop(this.Name);
            if (Directory.Exists(this.Folder))
                Directory.Delete(this.Folder, true);
        }

        /// <summary>Adds a product (its picture copied from image when given) and returns its id.</summary>
        public int Add(string name, decimal costPrice, string image = null)
        {
            ProductInfo product = new ProductInfo();
            product.ProductName = name;
            product.SKU = name;
            product.CategoryId = 1;
            product.CostPrice = costPrice;
            product.MarketPrice = costPrice;
            product.SalePrice = costPrice;
            product.Stock = 10;
            product.Weight = 500;
            product.InFocusImageUrl = image;
            product.AddedDate = DateTime.Now;
            product.DataFrom = ProductFrom.Add;
            product.DataFromId = string.Empty;
            Assert.True(ShopHelper.AddProduct(this.Name, product));
            DataTable found = ShopHelper.GetProducts(this.Name, new ProductQuery { SKU = name }).Tables[0];
            return (int)found.Rows[0]["ProductId"];
        }

        /// <summary>
        /// A lookup table as the shop service sends it: column names first (those ending in Name
        /// are text, the others Int32), then its rows.
        /// </summary>
        public static DataSet Lookup(string table, params object[] columnsThenRows)
        {
            DataTable data = new DataTable(table);
            foreach (object item in columnsThenRows)
            {
                if (item is string)
                {
                    data.Columns.Add((string)item, ((string)item).EndsWith("Name") ? typeof(string) : typeof(int));
                }
                else
                {
                    data.Rows.Add((object[])item);
                }
            }
            DataSet set = new DataSet();
            set.Tables.Add(data);
            return set;
        }

        /// <summary>The main window with this shop open, as picking it from the shop menu leaves it.</summary>
        public MainForm OpenMain()
        {
            MainForm main = new MainForm();
            main.CreateControl();
            Call(main, "LoadShop", this.Name);
            return main;
        }

        /// <summary>Ticks the grid rows of the named products.</summary>
        public static void Check(MainForm main, params string[] names)
        {
            foreach (DataGridViewRow row in Get<DataGridView>(main, "dgProducts").Rows)
            {
                if (names.Contains((string)((DataRowView)row.DataBoundItem)["ProductName"]))
                    row.Cells[0].Value = 1;
            }
        }

        public static List<string> Names(MainForm main)
        {
            return Get<DataGridView>(main, "dgProducts").Rows.Cast<DataGridViewRow>()
                .Select(r => (string)((DataRowView)r.DataBoundItem)["ProductName"]).OrderBy(n => n, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// Calls a form's private handler, which may open a modal dialog: message boxes are answered
        /// with answer (their texts returned), another dialog is handed to act and closed after it.
        /// </summary>
        public static List<string> Drive(object target, string handler, DialogResult answer = DialogResult.OK, Action<Form> act = null)
        {
            Exception error = null;
            using (ModalDriver driver = new ModalDriver(answer, dialog =>
            {
                try
                {
                    act?.Invoke(dialog);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (dialog.Visible)
                    dialog.Close();
            }))
            {
                Call(target, handler, target, EventArgs.Empty);
                if (error != null)
                    throw error;
                return driver.Messages;
            }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
