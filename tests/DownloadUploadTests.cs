/*
 * Tests the download and upload dialogs opened from MainForm against the shop service, with a
 * TestShop made for each test from the fixture's shop details and disposed afterwards. Run drives
 * a dialog through TestShop.Drive: it fills inputs, clicks the action button, waits for btnClose
 * to become enabled as the sign the run has ended, then copies lblStatus into status and the list
 * view's rows into rows. Both fields are overwritten by every Run, so a test reads them right
 * after the run it checks. Service() builds a client for the shop through HiServiceFactory, used
 * both to compute expected results and to confirm what reached the shop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lanvoza.Assistant.Agent;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.DB;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The main window's download and upload buttons, each dialog driven under Xvfb against the
    /// shop service stand-in, for a shop made for each test.
    /// </summary>
    public class DownloadUploadTests : IClassFixture<ShopServiceFixture>, IDisposable
    {
        private readonly ShopServiceFixture service;
        private readonly TestShop shop;
        /// <summary>
        /// Rows of the last run's list view, each row's cells joined by '|'; cleared before each
        /// copy.
        /// </summary>
        private readonly List<string> rows = new List<string>();
        private string status;

        public DownloadUploadTests(ShopServiceFixture service)
        {
            this.service = service;
            // Each test instance gets its own shop, released in Dispose.
            this.shop = new TestShop(service.CreateShopInfo(null));
        }

        public void Dispose()
        {
            this.shop.Dispose();
        }

        [Fact]
        public void DownloadStoresTheMatchingProductsAndTheOwnerReloads()
        {
            // An empty filter downloads every product; the name filter must give fewer, which
            // shows that the dialog's filter really narrows the result.
            DataTable all = this.Service().DownloadProducts("").Tables["Products"];
            string name = this.SeedName();
            // Expected set computed locally with a LIKE on ProductName over the full list.
            DataRow[] matching = all.Select("ProductName LIKE '%" + name + "%'");
            Assert.True(matching.Length < all.Rows.Count);

            using (MainForm main = this.shop.OpenMain())
            {
                // No box may appear; the dialog's name filter is set to the seeded product's name.
                Assert.Empty(this.Run(main, "downloadButton_Click", "btnDownload", dialog => TestShop.Get<TextBox>(dialog, "txtProductName").Text = name));
                // After the download the main grid is reloaded and shows the downloaded product.
                Assert.Equal(new List<string> { name }, TestShop.Names(main));
            }

            DataTable local = ShopHelper.GetProducts(this.shop.Name, new ProductQuery()).Tables[0];
            Assert.Equal(matching.Length, local.Rows.Count);
            ProductInfo stored = ShopHelper.GetProduct((int)local.Rows[0]["ProductId"], this.shop.Name);
            Assert.Equal(ProductFrom.DownLoad, stored.DataFrom);
            // DataFromId keeps the shop's own product id, and the focus image must exist as a
            // local file.
            Assert.Equal(matching[0]["ProductId"].ToString(), stored.DataFromId);
            Assert.True(File.Exists(stored.InFocusImageUrl), stored.InFocusImageUrl);
        }

        [Fact]
        public void DownloaderWithoutHandlersStillSavesEveryProduct()
        {
            // Used without the dialog and with no event handlers attached; StartDownload must
            // still store every row of ProductSet.
            ProductDownloader downloader = new ProductDownloader();
            downloader.ProductSet = this.Service().DownloadProducts("");
            downloader.CurrentShop = LocalHelper.GetShopInfo(this.shop.Name);
            downloader.StartDownload();
            Assert.Equal(downloader.ProductSet.Tables[0].Rows.Count, ShopHelper.GetProducts(this.shop.Name, new ProductQuery()).Tables[0].Rows.Count);
        }

        [Fact]
        public void UploadSendsALocalProductThatComesBackFromTheShop()
        {
            string image = this.shop.Folder + "upload.jpg";
            File.WriteAllBytes(image, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            // The name contains the shop name, so this upload can be found on the shop by name
            // afterwards.
            int id = this.shop.Add("上传" + this.shop.Name, 12.5m, image);

            using (MainForm main = this.shop.OpenMain())
            {
                // Marks this product's row in the main grid before the upload.
                TestShop.Check(main, "上传" + this.shop.Name);
                Assert.Empty(this.Run(main, "uploadButton_Click", "btnUpload"));
                // Upload rows come from lvProducts: local id, name and result.
                Assert.Equal(new List<string> { id + "|上传" + this.shop.Name + "|上传成功" }, this.rows);
            }

            DataTable back = this.Service().DownloadProducts("ProductName = '上传" + this.shop.Name + "'").Tables["Products"];
            Assert.Equal(1, back.Rows.Count);
            // The price arrived unchanged, and the image path is on the shop's storage rather than
            // the local file path.
            Assert.Equal(12.5m, back.Rows[0]["SalePrice"]);
            Assert.StartsWith("/Storage/", (string)back.Rows[0]["InFocusImageUrl"]);
        }

        [Fact]
        public void DownloadReportsNoMatchUnsavedProductsAndARefusedConnection()
        {
            string name = this.SeedName();
            using (MainForm main = this.shop.OpenMain())
            {
                List<string> messages = this.Run(main, "downloadButton_Click", "btnDownload", dialog => TestShop.Get<TextBox>(dialog, "txtSKU").Text = "no-such-sku");
                // A SKU that matches nothing gives a box saying no product matched; Contains
                // allows other text in the message.
                Assert.Contains("没有符合条件的商品", messages[0]);

                // This product has SKU rows, so it cannot be saved without that table.
                AccessHelps.ExecuteNonQuery(ConnectionHelper.GetShopConnectionString(this.shop.Name), CommandType.Text, "DROP TABLE ProductSKUs");
                // With ProductSKUs dropped, the seeded product cannot be stored; it appears in
                // lvFailed with its failure text and the status counts one failure of one.
                this.Run(main, "downloadButton_Click", "btnDownload", dialog => TestShop.Get<TextBox>(dialog, "txtProductName").Text = name);
                Assert.Equal(new List<string> { name + "|将商品信息保存的到本地时失败" }, this.rows);
                Assert.Equal("下载完成，共1个商品，成功0个，失败1个", this.status);

                ShopInfo info = LocalHelper.GetShopInfo(this.shop.Name);
                // A wrong stored password makes the download request itself fail, which is
                // reported by a box.
                info.Password = "wrong";
                Assert.True(LocalHelper.UpdateShop(info));
                messages = this.Run(main, "downloadButton_Click", "btnDownload");
                Assert.Contains("下载商品信息失败", messages[0]);
            }
            // None of the three runs stored a product.
            Assert.Equal(0, ShopHelper.GetProducts(this.shop.Name, new ProductQuery()).Tables[0].Rows.Count);
        }

        [Fact]
        public void UploadOfADownloadedProductTheShopNoLongerHasIsShownAsFailed()
        {
            // A product that came down from the shop is updated there under its shop id.
            int id = this.shop.Add("拒绝", 1m);
            // Marks the row as downloaded with a shop id the shop does not have, so the upload has
            // nothing to update there.
            AccessHelps.ExecuteNonQuery(ConnectionHelper.GetShopConnectionString(this.shop.Name), CommandType.Text, "UPDATE Products SET DataFrom = 1, DataFromId = '99999' WHERE ProductId = " + id);

            using (MainForm main = this.shop.OpenMain())
            {
                TestShop.Check(main, "拒绝");
                this.Run(main, "uploadButton_Click", "btnUpload");
                Assert.Equal(new List<string> { id + "|拒绝|上传失败" }, this.rows);
                Assert.Equal("上传完成，共1个商品，成功0个，失败1个", this.status);
            }
            // The failed update must not have created the product on the shop either.
            Assert.Equal(0, this.Service().DownloadProducts("ProductName = '拒绝'").Tables["Products"].Rows.Count);
        }

        /// <summary>The name of a product of the shop that has SKU rows.</summary>
        private string SeedName()
        {
            DataSet all = this.Service().DownloadProducts("");
            // Takes the ProductId of the first SKU row and returns that product's name; this needs
            // the shop to have at least one SKU row.
            return (string)all.Tables["Products"].Select("ProductId = " + all.Tables["ProductSKUs"].Rows[0]["ProductId"])[0]["ProductName"];
        }

        private LanvozaService Service()
        {
            // The fixture's details under this test's shop name, so the client reaches the same
            // service with the same credentials.
            return HiServiceFactory.GetServiceInstance(this.service.CreateShopInfo(this.shop.Name));
        }

        /// <summary>
        /// Clicks the main window's button; in the dialog it opens, fills the inputs, clicks the
        /// action button, waits until the run has ended and keeps the status line and the rows of
        /// the list (cells joined by '|') before it closes. Returns the message boxes' texts.
        /// </summary>
        private List<string> Run(MainForm main, string handler, string action, Action<Form> fill = null)
        {
            return TestShop.Drive(main, handler, DialogResult.OK, dialog =>
            {
                fill?.Invoke(dialog);
                TestShop.Get<Button>(dialog, action).PerformClick();
                // Allows up to 120000 ms for the run; btnClose turning enabled is taken as its
                // end.
                Assert.True(ModalDriver.WaitUntil(() => TestShop.Get<Button>(dialog, "btnClose").Enabled, 120000));
                this.status = TestShop.Get<Label>(dialog, "lblStatus").Text;
                this.rows.Clear();
                // Upload results are read from lvProducts, download results from lvFailed.
                foreach (ListViewItem item in TestShop.Get<ListView>(dialog, action == "btnUpload" ? "lvProducts" : "lvFailed").Items)
                {
                    this.rows.Add(string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text)));
                }
            });
        }
    }
}
