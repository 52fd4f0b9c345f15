/*
 * Exercises the client calls against one shop service process, which IClassFixture shares across
 * all tests of the class. Each test instance gets its own local shop folder, holding a copy of
 * template Data.mdb and an images folder, under a random name that Dispose removes. The tests
 * cover credential checks, storing lookup tables into the local database, downloading a product
 * with its image, and uploading and updating products. Upload and update change the shared
 * service's data, so each test narrows its queries by SKU, name or id. Only asserts exactly one
 * row, and Table builds the ProductId-keyed tables the upload calls send.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using Lanvoza.Assistant.Agent;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The shop's web service as the library parts use it (HiServiceFactory, LanvozaService,
    /// ShopHelper), against the stand-in started by ShopServiceFixture.
    /// </summary>
    public class ShopServiceTests : IClassFixture<ShopServiceFixture>, IDisposable
    {
        /// <summary>
        /// One instance is shared by every test in this class.
        /// </summary>
        private readonly ShopServiceFixture service;
        /// <summary>
        /// Eight hex characters of a new GUID, so each test instance's folder under shop/ is
        /// distinct.
        /// </summary>
        private readonly string shopName = "svc" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string shopFolder;

        public ShopServiceTests(ShopServiceFixture service)
        {
            this.service = service;
            string output = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            this.shopFolder = output + "shop/" + this.shopName;
            // One call creates both the shop folder and its images subfolder.
            Directory.CreateDirectory(this.shopFolder + "/images");
            // The shop folder as the program's code names it (ApplicationBase + "shop/..."); the
            // template where the build puts it.
            File.Copy(Path.Combine(output, "template/Data.mdb"), this.shopFolder + "/Data.mdb");
        }

        public void Dispose()
        {
            // The recursive delete also removes Data.mdb and any downloaded images.
            Directory.Delete(this.shopFolder, true);
        }

        private LanvozaService Connect(string password = null)
        {
            // The name "soap" serves only the connection and has no local folder. A non-null
            // password replaces the encrypted one.
            ShopInfo shop = this.service.CreateShopInfo("soap");
            if (password != null)
                shop.Password = password;
            return HiServiceFactory.GetServiceInstance(shop);
        }

        [Fact]
        public void TestConnectionIsTrueOnlyWithTheEncryptedPassword()
        {
            // Only the encrypted password with the owner's name connects, while the plain password
            // and another admin name both fail.
            Assert.True(this.Connect().TestConnection());
            Assert.False(this.Connect(this.service.PlainPassword).TestConnection());
            Assert.False(HiServiceFactory.GetServiceInstance(this.service.Url, "someone", this.service.EncryptedPassword, null).TestConnection());
        }

        [Fact]
        public void CallsWithoutTheOwnersCredentialsAreRefused()
        {
            LanvozaService refused = this.Connect("wrong");
            // Refused calls surface as SoapException on the client, while valid credentials get
            // GetSettings as "domain;version" built from the fixture's values.
            Assert.Throws<SoapException>(() => refused.GetSuppliers());
            Assert.Throws<SoapException>(() => refused.DownloadProducts(""));
            Assert.Equal(this.service.DomainName + ";" + this.service.Version, this.Connect().GetSettings());
        }

        [Fact]
        public void UpdatingTheLookupsStoresWhatTheServiceReturns()
        {
            LanvozaService hs = this.Connect();
            // Fetched separately as the expected rows, and GetSuppliers is called again for the
            // update.
            DataTable suppliers = hs.GetSuppliers().Tables["Suppliers"];
            ShopHelper.UpdateSuppliers(hs.GetSuppliers(), this.shopName);
            ShopHelper.UpdateProductTypes(hs.GetProductTypes(), this.shopName);
            ShopHelper.UpdateBrandCategories(hs.GetBrandCategories(), this.shopName);
            ShopHelper.UpdateCategories(hs.GetCategories(), this.shopName);
            ShopHelper.UpdateAttributes(hs.GetAttributes(), this.shopName);

            DataTable local = ShopHelper.GetSuppliers(this.shopName);
            // The local table has one row more than the service's, and remote row 1 appears at
            // local row 2, so each remote row sits one position later locally.
            Assert.Equal(suppliers.Rows.Count + 1, local.Rows.Count);
            Assert.Equal(suppliers.Rows[1]["SupplierName"], local.Rows[2]["SupplierName"]);
            Assert.Equal(hs.GetProductTypes().Tables["ProductTypes"].Rows.Count + 1, ShopHelper.GetProductTypes(this.shopName).Rows.Count);
            // The label passed to GetCategoryDatasource becomes the first entry, and child names
            // carry four spaces of indent.
            Assert.Equal("行者", ShopHelper.GetBrandCategories(this.shopName).Rows[2]["BrandName"]);
            // The two-level tree, children indented under their root.
            Assert.Equal(new[] { "全部", "服装", "    男装", "    女装", "箱包", "    手提包", "    旅行箱" },
                ShopHelper.GetCategoryDatasource(this.shopName, "全部").Select(c => c.Name).ToArray());
        }

        [Fact]
        public void DownloadedProductsAreStoredWithTheirRowsAndImages()
        {
            LanvozaService hs = this.Connect();
            ShopInfo shop = this.service.CreateShopInfo(this.shopName);
            // The argument is a filter expression applied by the service, and it must match
            // exactly one product.
            DataSet ds = hs.DownloadProducts("ProductName LIKE '%手提包%'");
            DataRow remote = Only(ds.Tables[0]);
            using (WebClient client = ShopHelper.CreateWebClient(shop))
            {
                client.Proxy = null;
                // DownloadImage returns a local file path, which replaces the remote URL in the
                // row, so the product is stored pointing at the local copy.
                remote["InFocusImageUrl"] = ShopHelper.DownloadImage(client, shop, (string)remote["InFocusImageUrl"]);
            }
            Assert.True(File.Exists((string)remote["InFocusImageUrl"]));
            Assert.True(ShopHelper.DownloaderProduct(remote, ds.Tables[1], ds.Tables[2], ds.Tables[3], this.shopName));

            // The shop folder is new to this test, so an empty ProductQuery returns only the
            // product just stored.
            DataRow listed = Only(ShopHelper.GetProducts(this.shopName, new ProductQuery()).Tables[0]);
            ProductInfo stored = ShopHelper.GetProduct((int)listed["ProductId"], this.shopName);
            Assert.Equal(remote["ProductName"], stored.ProductName);
            Assert.Equal(ProductFrom.DownLoad, stored.DataFrom);
            // The remote product id is kept as text in DataFromId.
            Assert.Equal(remote["ProductId"].ToString(), stored.DataFromId);
            Assert.Equal(remote["InFocusImageUrl"], stored.InFocusImageUrl);
            int[] ids = { stored.ProductId };
            // Both helpers return rows keyed by product id.
            Assert.Equal(ds.Tables[3].Rows[0]["ImageUrl"], Only(ShopHelper.GetUploadProductImages(this.shopName, ids)[stored.ProductId])["ImageUrl"]);
            Assert.Equal(ds.Tables[1].Rows[0]["SKU"], Only(ShopHelper.GetUploadProductSKUs(this.shopName, ids)[stored.ProductId])["SKU"]);
        }

        [Fact]
        public void DownloadProductsFiltersProductsAndTheirRowsWithTheQuery()
        {
            LanvozaService hs = this.Connect();
            // An empty filter returns every product, with the four tables always in this order.
            DataSet all = hs.DownloadProducts("");
            Assert.Equal(new[] { "Products", "ProductSKUs", "ProductAttributes", "ProductImages" },
                new[] { all.Tables[0].TableName, all.Tables[1].TableName, all.Tables[2].TableName, all.Tables[3].TableName });
            Assert.True(all.Tables[0].Rows.Count >= 4);

            // The search text passes through CleanSearchString before going into the LIKE pattern,
            // and combined with the SKU condition it matches one product.
            DataSet bags = hs.DownloadProducts("ProductName LIKE '%" + ShopHelper.CleanSearchString("手提*") + "%' AND SKU LIKE '%3003%'");
            DataRow bag = Only(bags.Tables[0]);
            int id = (int)bag["ProductId"];
            Assert.Equal("BAG-3003", bag["SKU"]);
            // Decimal and DateTime column types survive the round trip.
            Assert.Equal(459m, bag["SalePrice"]);
            Assert.IsType<DateTime>(bag["AddedDate"]);
            // Each child table holds only rows of the matched product.
            foreach (DataTable rows in new[] { bags.Tables[1], bags.Tables[2], bags.Tables[3] })
            {
                Assert.NotEmpty(rows.Rows);
                Assert.All(rows.Rows.Cast<DataRow>(), row => Assert.Equal(id, row["ProductId"]));
            }
        }

        [Fact]
        public void UploadedProductComesBackInDownloadWithItsImages()
        {
            LanvozaService hs = this.Connect();
            string image = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "upload-test.jpg");
            // A small byte array written as the upload file, which must come back byte for byte
            // from the service.
            byte[] bytes = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4, 0xFF, 0xD9 };
            File.WriteAllBytes(image, bytes);
            try
            {
                // The result is "x=..." and "y=..." entries joined by '|', and focus is the text
                // after the first '=', e.g. "x=/Storage/a.jpg" gives "/Storage/a.jpg".
                string[] urls = ShopHelper.UploadProductImage(hs, image).Split('|');
                string focus = urls[0].Substring(urls[0].IndexOf('=') + 1);
                string album = ShopHelper.UploadAlbumImage(hs, image);
                Assert.StartsWith("x=/Storage/", urls[0]);
                Assert.StartsWith("y=/Storage/", urls[1]);

                // Table puts ProductId first, so each Rows.Add begins with the product id, here 1.
                DataTable skus = Table("ProductSKUs", "SKU", typeof(string), "Stock", typeof(int), "SalePrice", typeof(decimal));
                skus.Rows.Add(1, "UP-77-M", 3, 12.5m);
                DataTable attributes = Table("ProductAttributes", "AttributeId", typeof(int), "ValueId", typeof(int));
                attributes.Rows.Add(1, 3, 6);
                DataTable images = Table("ProductImages", "ImageUrl", typeof(string));
                images.Rows.Add(1, album);
                DateTime added = new DateTime(2024, 7, 8, 9, 10, 11);
                // The lines as ProductUploader.GetProductInfo writes them (values in the current culture).
                string info = string.Format("CategoryId=5\nTypeId=2\nProductId=\nBrandId=2\nSKU=UP-77\nSupplierId=2\nProductName=上传的包\n"
                    + "Description=第一行\\r\\n第二行\nInFocusImageUrl={0}\nThumbnailsUrl={0}\nRecommended=true\nLatest=false\nHotsale=false\n"
                    + "SpecialOffer=false\nSalePrice={1}\nWeight=500\nStock=3\nVistiCounts=0\nDisplaySequence=9\nAddedDate={2}\nUpselling=true",
                    focus, 12.5m, added);
                // ProductId is empty in the info text, so the service adds a new product under SKU
                // UP-77.
                Assert.True(hs.UploadProduct(info, skus, attributes, images));

                DataSet back = hs.DownloadProducts("SKU = 'UP-77'");
                DataRow product = Only(back.Tables[0]);
                Assert.Equal("上传的包", product["ProductName"]);
                // The escaped "\r\n" written in the info text comes back as a real line break.
                Assert.Equal("第一行\r\n第二行", product["Description"]);
                Assert.Equal(12.5m, product["SalePrice"]);
                Assert.Equal(added, product["AddedDate"]);
                Assert.Equal(focus, product["InFocusImageUrl"]);
                Assert.Equal("UP-77-M", Only(back.Tables[1])["SKU"]);
                Assert.Equal(6, Only(back.Tables[2])["ValueId"]);
                Assert.Equal(album, Only(back.Tables[3])["ImageUrl"]);
                using (WebClient client = new WebClient())
                {
                    client.Proxy = null;
                    // ShopHelper.DownloadImage joins the service URL's folder and the relative URL with "//".
                    Assert.Equal(bytes, client.DownloadData(this.service.Url.Substring(0, this.service.Url.Length - 8) + focus));
                }
            }
            finally
            {
                // The temporary file is removed even when an assertion fails.
                File.Delete(image);
            }
        }

        [Fact]
        public void UpdateProductChangesTheNamedProductOnly()
        {
            LanvozaService hs = this.Connect();
            // Both an unknown id and an empty id are rejected with false.
            Assert.False(hs.UpdateProduct("ProductId=9999\nProductName=无此商品", null, null, null));
            Assert.False(hs.UpdateProduct("ProductId=\nProductName=本地商品", null, null, null));

            DataTable skus = Table("ProductSKUs", "SKU", typeof(string), "Stock", typeof(int), "SalePrice", typeof(decimal));
            skus.Rows.Add(4, "CASE-4004-G", 9, 259m);
            // The price is concatenated in the current culture, as the upload text format expects.
            Assert.True(hs.UpdateProduct("ProductId=4\nProductName=帆布登机箱\nSalePrice=" + 259m + "\nStock=9", skus, null, null));
            DataSet back = hs.DownloadProducts("ProductId = 4");
            DataRow product = Only(back.Tables[0]);
            Assert.Equal("帆布登机箱", product["ProductName"]);
            Assert.Equal(259m, product["SalePrice"]);
            // The product's own SKU stays the same because the info text has no SKU line, while
            // the sent SKU table replaces the product's SKU rows.
            Assert.Equal("CASE-4004", product["SKU"]);
            Assert.Equal("CASE-4004-G", Only(back.Tables[1])["SKU"]);
            // A table that is not sent keeps the product's rows.
            Only(back.Tables[3]);
        }

        private static DataRow Only(DataTable table)
        {
            // Assert.Single fails unless the table has exactly one row, and that row is returned.
            return (DataRow)Assert.Single(table.Rows);
        }

        private static DataTable Table(string name, params object[] columns)
        {
            DataTable table = new DataTable(name);
            table.Columns.Add("ProductId", typeof(int));
            // Arguments alternate between name and type after the ProductId column, e.g. ("A",
            // typeof(int)) adds column A.
            for (int i = 0; i < columns.Length; i += 2)
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            return table;
        }
    }
}
