/*
 * Drives the shop management dialog from the main window against the fixture's shop service, with
 * one shop per test. Manage opens the dialog through the main window's menu handler, selects the
 * test's shop row and passes the dialog to a test action that types into text boxes and clicks
 * buttons. The message boxes shown along the way come back as a list, in order. Each test then
 * compares that list, and the shop as LocalHelper stores it or its folder, with what the service
 * or the input should give.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The shop menu's 管理店铺 dialog (ManageShopForm) on a shop of the shop service stand-in:
    /// test and save (the password encrypted with the typed key and IV, the settings read from the
    /// service), delete (the shop and its folder), and what it does with wrong input. Runs under Xvfb.
    /// </summary>
    public class ManageShopTests : IClassFixture<ShopServiceFixture>, IDisposable
    {
        /// <summary>
        /// xUnit shares one fixture across every test in this class, while each test gets its own
        /// shop.
        /// </summary>
        private readonly ShopServiceFixture service;
        private readonly TestShop shop;

        public ManageShopTests(ShopServiceFixture service)
        {
            this.service = service;
            ShopInfo info = service.CreateShopInfo(null);
            // Marks the three values a successful save takes from the service, so a stored "old"
            // shows that nothing was saved.
            info.Password = info.DomainName = info.ShopVersion = "old";
            this.shop = new TestShop(info);
        }

        public void Dispose()
        {
            this.shop.Dispose();
        }

        [Fact]
        public void SaveTestsThenStoresTheEditedShop()
        {
            List<string> messages = this.Manage(dialog =>
            {
                Text(dialog, "txtPassword", this.service.PlainPassword);
                Click(dialog, "btnTest");
                Click(dialog, "btnSave");
            });
            // The connection test and the save each report success, in that order.
            Assert.Equal(new[] { "测试连接成功!", "修改店铺成功!" }, messages);
            ShopInfo stored = LocalHelper.GetShopInfo(this.shop.Name);
            // The stored password is the fixture's encrypted form, not the plain text typed into
            // the box.
            Assert.Equal(this.service.EncryptedPassword, stored.Password);
            Assert.Equal(this.service.DomainName, stored.DomainName);
            Assert.Equal(this.service.Version, stored.ShopVersion);
        }

        [Fact]
        public void SaveKeepsTheShopsProxyAndItsLogin()
        {
            ShopInfo info = LocalHelper.GetShopInfo(this.shop.Name);
            // The proxy is written to storage before the dialog opens, so the save has to carry
            // these values through unchanged.
            info.UseProxy = info.ProxyNeedLogin = true;
            // The service itself answers the requests sent to it as a proxy.
            info.ProxyAddress = "127.0.0.1";
            info.ProxyPort = this.service.Port;
            info.ProxyUsername = "pu";
            info.ProxyPassword = "pp";
            Assert.True(LocalHelper.UpdateShop(info));
            List<string> messages = this.Manage(dialog =>
            {
                Text(dialog, "txtPassword", this.service.PlainPassword);
                // A save without a prior test still reaches the service, here by way of the proxy.
                Click(dialog, "btnSave");
            });
            Assert.Equal(new[] { "修改店铺成功!" }, messages);
            ShopInfo stored = LocalHelper.GetShopInfo(this.shop.Name);
            // All six proxy values must come back exactly as they were stored before the save.
            Assert.Equal(new object[] { true, true, "127.0.0.1", this.service.Port, "pu", "pp" },
                new object[] { stored.UseProxy, stored.ProxyNeedLogin, stored.ProxyAddress, stored.ProxyPort, stored.ProxyUsername, stored.ProxyPassword });
        }

        [Fact]
        public void DeleteRemovesTheShopAndItsFolder()
        {
            // Filled inside the action, while the dialog and its grid are still open.
            List<string> names = null;
            List<string> messages = this.Manage(dialog =>
            {
                Click(dialog, "btnDelete");
                // Column 0 holds the shop names, as the row lookup in Manage also assumes.
                names = TestShop.Get<DataGridView>(dialog, "dgShops").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToList();
            });
            Assert.Equal(new[] { "删除店铺成功!" }, messages);
            Assert.DoesNotContain(this.shop.Name, names);
            // The shop must be gone from the dialog's grid, from LocalHelper's list and from disk.
            Assert.False(LocalHelper.GetAllShop().ContainsKey(this.shop.Name));
            Assert.False(Directory.Exists(this.shop.Folder));
        }

        [Fact]
        public void WrongPasswordKeyOrProxyPortIsNotSaved()
        {
            // A wrong password, a short key and a non-numeric proxy port each get a turn. The
            // expected list fixes the order of the five messages they raise.
            List<string> messages = this.Manage(dialog =>
            {
                Text(dialog, "txtPassword", "wrong");
                Click(dialog, "btnTest");
                Click(dialog, "btnSave");
                Text(dialog, "txtPassword", this.service.PlainPassword);
                Text(dialog, "txtKey", "short");
                Click(dialog, "btnTest");
                // The key is put right again, so only the proxy port is left wrong for the last
                // save.
                Text(dialog, "txtKey", this.service.Key);
                TestShop.Get<CheckBox>(dialog, "chkUseAgent").Checked = true;
                Text(dialog, "txtAgentPort", "80a");
                Click(dialog, "btnSave");
            });
            Assert.Equal(new[] { "无法连接到网店!", "无法连接到网店!", "无效的密钥", "无法连接到网店!", "无法连接到网店!" }, messages);
            // The stored password is still "old", so none of the saves went through.
            Assert.Equal("old", LocalHelper.GetShopInfo(this.shop.Name).Password);
        }

        /// <summary>Opens the dialog from the main window, picks the test shop's row and runs act.</summary>
        private List<string> Manage(Action<Form> act)
        {
            using (MainForm main = this.shop.OpenMain())
            {
                return TestShop.Drive(main, "manageShopMenuItem_Click", DialogResult.OK, dialog =>
                {
                    DataGridView grid = TestShop.Get<DataGridView>(dialog, "dgShops");
                    // Setting CurrentCell selects the shop's row; the dialog must then fill the
                    // name and service URL boxes from that row.
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == this.shop.Name).Cells[0];
                    Assert.Equal(this.shop.Name, TestShop.Get<TextBox>(dialog, "txtShopName").Text);
                    Assert.Equal(this.service.Url, TestShop.Get<TextBox>(dialog, "txtServiceUrl").Text);
                    act(dialog);
                });
            }
        }

        private static void Text(Form dialog, string box, string text)
        {
            // Sets the text directly, so no key events are raised.
            TestShop.Get<TextBox>(dialog, box).Text = text;
        }

        private static void Click(Form dialog, string button)
        {
            // PerformClick runs the button's Click handler as a user click would, and any message
            // box it shows ends up in the list Manage returns.
            TestShop.Get<Button>(dialog, button).PerformClick();
        }
    }
}
