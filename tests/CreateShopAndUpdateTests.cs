/*
 * Drives the create-shop and updater forms through FormFactory.ShowDialog and checks what they
 * leave behind: the shop record in LocalHelper, the shop folder under the application base with
 * its Data.mdb and images folder, and rows in six lookup tables of that database. Each test
 * removes its shop names before it starts and again in finally, so a shop left by a failed run
 * cannot change the outcome. RunCreateShop gives the dialog to a callback through ModalDriver,
 * which answers message boxes with OK and collects their texts, so each asserted list is the exact
 * sequence of boxes shown. The fixture supplies the service address, credentials, key and IV, and
 * the expected encrypted password, domain name and version.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.DB;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The create-shop dialog and the lookup-data updater, driven as forms against the shop
    /// service stand-in.
    /// </summary>
    public class CreateShopAndUpdateTests : IClassFixture<ShopServiceFixture>
    {
        /// <summary>
        /// Root of the template database and of every shop folder; paths below are built as Base +
        /// "shop/" + name + ... by plain concatenation.
        /// </summary>
        private static readonly string Base = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        private readonly ShopServiceFixture service;

        public CreateShopAndUpdateTests(ShopServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void CreateShopStoresTheShopItsFilesAndItsLookupData()
        {
            const string name = "create-shop-test";
            // Cleared first so that a record or folder from an earlier aborted run does not make
            // this name count as taken.
            RemoveShop(name);
            try
            {
                List<string> messages = RunCreateShop(form =>
                {
                    Fill(form, name, this.service.PlainPassword);
                    Click(form, "btnTest");
                    Click(form, "btnSave");
                });

                // Two boxes in this order, one from btnTest and one from btnSave; any extra box,
                // such as a validation message, fails this equality.
                Assert.Equal(new[] { "测试连接成功!", "创建店铺成功!" }, messages);
                ShopInfo shop = LocalHelper.GetShopInfo(name);
                Assert.NotNull(shop);
                // The stored password must equal the fixture's encrypted form, not the plain text
                // typed into txtPassword.
                Assert.Equal(this.service.EncryptedPassword, shop.Password);
                Assert.Equal(this.service.DomainName, shop.DomainName);
                Assert.Equal(this.service.Version, shop.ShopVersion);
                Assert.True(shop.Enabled);
                Assert.True(File.Exists(Base + "shop/" + name + "/Data.mdb"));
                Assert.True(Directory.Exists(Base + "shop/" + name + "/images"));
                // Creating the shop also fills its lookup tables, so all six must already have
                // rows.
                AssertLookupsFilled(name);
            }
            finally
            {
                RemoveShop(name);
            }
        }

        [Fact]
        public void UpdaterUpdatesEnabledShopsOnlyAndShowsEachStep()
        {
            const string enabled = "update-shop-test";
            const string disabled = "update-shop-disabled-test";
            AddShop(enabled, true);
            AddShop(disabled, false);
            try
            {
                // No ModalDriver here, so no callback closes the updater; the assertions that
                // follow rely on this call returning with the work done and lstItems still holding
                // its entries until Dispose.
                Form form = FormFactory.ShowDialog(null, typeof(UpdaterForm));

                AssertLookupsFilled(enabled);
                // The disabled shop's database is a plain copy of the template, so zero rows shows
                // that the updater left it alone and that the template's Suppliers table is empty.
                Assert.Equal(0, Count(disabled, "Suppliers"));
                List<string> steps = new List<string>();
                foreach (object item in ((ListBox)form.Controls.Find("lstItems", true)[0]).Items)
                {
                    steps.Add(item.ToString());
                }
                // One entry must name both the enabled shop and the attributes-and-values step,
                // and no entry may name the disabled shop.
                Assert.Contains(steps, s => s.Contains(enabled) && s.Contains("商品属性及属性值"));
                Assert.DoesNotContain(steps, s => s.Contains(disabled));
                form.Dispose();
            }
            finally
            {
                RemoveShop(enabled);
                RemoveShop(disabled);
            }
        }

        [Fact]
        public void CreateShopRefusesBadInput()
        {
            const string name = "create-shop-bad-test";
            const string taken = "create-shop-taken-test";
            RemoveShop(name);
            AddShop(taken, true);
            try
            {
                // An empty field.
                Assert.Equal(new[] { "请填写完整的店铺信息!" }, RunCreateShop(form =>
                {
                    Fill(form, name, this.service.PlainPassword);
                    // Fill sets every field, so clearing txtKey leaves exactly one empty field.
                    Set(form, "txtKey", "");
                    Click(form, "btnSave");
                }));

                // A proxy port that is not a number.
                Assert.Equal(new[] { "代理端口必须是数字!" }, RunCreateShop(form =>
                {
                    Fill(form, name, this.service.PlainPassword);
                    ((CheckBox)form.Controls.Find("chkUseAgent", true)[0]).Checked = true;
                    // Ticking chkUseAgent makes the proxy fields part of validation; "80a" must
                    // give only the numeric-port message.
                    Set(form, "txtAgentUrl", "127.0.0.1");
                    Set(form, "txtAgentPort", "80a");
                    Click(form, "btnSave");
                }));

                // A name another shop has.
                Assert.Equal(new[] { "店铺名称已经存在，请换一个名称!" }, RunCreateShop(form =>
                {
                    // AddShop registered this name, so save has to stop at the duplicate-name
                    // check.
                    Fill(form, taken, this.service.PlainPassword);
                    Click(form, "btnSave");
                }));

                // A wrong password fails the test, and save does not store the shop.
                Assert.Equal(new[] { "无法连接到网店!", "无法连接到网店!" }, RunCreateShop(form =>
                {
                    // One extra character makes the password wrong; the test click and the save
                    // attempt each report the same connection failure.
                    Fill(form, name, this.service.PlainPassword + "x");
                    Click(form, "btnTest");
                    Click(form, "btnSave");
                }));

                // The refused save must leave neither a record nor a shop folder.
                Assert.Null(LocalHelper.GetShopInfo(name));
                Assert.False(Directory.Exists(Base + "shop/" + name));
            }
            finally
            {
                RemoveShop(taken);
                RemoveShop(name);
            }
        }

        /// <summary>
        /// Opens the dialog as MainForm does, lets act drive it, closes it if it is still open and
        /// returns the texts of the message boxes it showed.
        /// </summary>
        private static List<string> RunCreateShop(Action<Form> act)
        {
            // The callback closes the dialog when act left it open, which lets ShowDialog return
            // instead of waiting.
            using (ModalDriver driver = new ModalDriver(DialogResult.OK, form =>
            {
                act(form);
                if (form.Visible)
                {
                    form.Close();
                }
            }))
            {
                // Messages is read inside the using block, before the driver is disposed.
                FormFactory.ShowDialog(null, typeof(CreateShopForm)).Dispose();
                return driver.Messages;
            }
        }

        private void Fill(Form form, string name, string password)
        {
            Set(form, "txtShopName", name);
            Set(form, "txtServiceUrl", this.service.Url);
            Set(form, "txtUsername", this.service.AdminName);
            Set(form, "txtPassword", password);
            Set(form, "txtKey", this.service.Key);
            Set(form, "txtIV", this.service.IV);
        }

        private static void Set(Form form, string control, string text)
        {
            // Find searches nested containers too; [0] throws if no control has that name.
            form.Controls.Find(control, true)[0].Text = text;
        }

        private static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }

        private void AddShop(string name, bool enabled)
        {
            // Starts from nothing, then builds the shop as a created one would be: a record, an
            // images folder and a copy of the template database.
            RemoveShop(name);
            ShopInfo shop = this.service.CreateShopInfo(name);
            shop.Enabled = enabled;
            Assert.True(LocalHelper.CreateShop(shop));
            Directory.CreateDirectory(Base + "shop/" + name + "/images");
            File.Copy(Base + "template/Data.mdb", Base + "shop/" + name + "/Data.mdb");
        }

        private static void RemoveShop(string name)
        {
            // Removes the record, then the whole shop folder with its database, recursively.
            LocalHelper.DeleteShop(name);
            if (Directory.Exists(Base + "shop/" + name))
            {
                Directory.Delete(Base + "shop/" + name, true);
            }
        }

        private static void AssertLookupsFilled(string name)
        {
            // The six lookup tables; each must hold at least one row, and the message names the
            // empty one.
            foreach (string table in new[] { "Suppliers", "ProductTypes", "BrandCategories", "Categories", "Attributes", "AttributeValues" })
            {
                Assert.True(Count(name, table) > 0, table + " is empty");
            }
        }

        private static int Count(string shopName, string table)
        {
            // Opens the named shop's own Data.mdb; ExecuteScalar returns the single COUNT value,
            // converted to int.
            using (DbConnection conn = ConnectionHelper.GetShopConnection(shopName))
            {
                conn.Open();
                DbCommand command = conn.CreateCommand();
                command.CommandText = "SELECT COUNT(*) FROM " + table;
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
