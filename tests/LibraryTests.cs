/*
 * Exercises the shop storage layer directly. It covers shop records and logins in the system
 * database, adding, reading, updating and deleting products with their images, the bulk stock,
 * weight, price, category and flag updates, and the lookup tables. It also covers downloaded
 * products with their child rows, and the Lanvoza, Taobao, Paipai and Ebay exporters. Each test
 * gets its own TestShop and a work folder with a random suffix, both removed in Dispose. The
 * helpers add a product and find its new id through a SKU query, build lookup tables from a column
 * spec, and read products back so that each assertion sees what was actually stored.
 */
extern alias db;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.DB;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The library parts (LocalHelper, ShopHelper over the DB part) as the program calls them, on a
    /// fresh shop folder per test.
    /// </summary>
    public class LibraryTests : IDisposable
    {
        private readonly TestShop shop = new TestShop();
        /// <summary>
        /// Eight hex digits of a new GUID keep each test's work folder apart. The trailing slash
        /// lets file names be appended directly.
        /// </summary>
        private readonly string work = TestShop.Output + "libwork" + Guid.NewGuid().ToString("N").Substring(0, 8) + "/";

        public LibraryTests()
        {
            Directory.CreateDirectory(this.work);
        }

        public void Dispose()
        {
            this.shop.Dispose();
            Directory.Delete(this.work, true);
        }

        /// <summary>
        /// Writes a three-byte file whose first byte is value and returns its full path. The first
        /// byte lets two images be told apart after one is written over the other.
        /// </summary>
        private string Image(string name, byte value = 1)
        {
            File.WriteAllBytes(this.work + name, new byte[] { value, 2, 3 });
            return this.work + name;
        }

        private int Add(ProductInfo product)
        {
            // AddProduct does not return the new id, so it is found by a SKU query. That filter
            // also matches longer SKUs starting with the text, as "R-" shows below, so taking the
            // first row is right only while no stored SKU extends this one. The int cast relies on
            // ProductId being Int32, which the grid test asserts.
            Assert.True(ShopHelper.AddProduct(this.shop.Name, product));
            return (int)ShopHelper.GetProducts(this.shop.Name, new ProductQuery { SKU = product.SKU }).Tables[0].Rows[0]["ProductId"];
        }

        private ProductInfo Get(int productId)
        {
            // Returns null once the product is gone, which the delete tests rely on.
            return ShopHelper.GetProduct(productId, this.shop.Name);
        }

        private string[] Skus(ProductQuery query)
        {
            // SKUs come back in the grid's row order. A row without a SKU would fail the string
            // cast, so every product added here has one.
            return ShopHelper.GetProducts(this.shop.Name, query).Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["SKU"]).ToArray();
        }

        /// <summary>A table of the data contract: columns as "Name:ClrType,...".</summary>
        private static DataTable Table(string name, string columns, params object[][] rows)
        {
            DataTable table = new DataTable(name);
            foreach (string column in columns.Split(','))
            {
                // Each spec is split at ':', and Type.GetType with "System." prefixed resolves
                // Int32, String, Decimal, Boolean and DateTime. Row values follow the column
                // order, and DBNull.Value marks an empty cell.
                table.Columns.Add(column.Split(':')[0], Type.GetType("System." + column.Split(':')[1]));
            }
            foreach (object[] row in rows)
            {
                table.Rows.Add(row);
            }
            return table;
        }

        private static DataSet Set(params DataTable[] tables)
        {
            DataSet set = new DataSet();
            set.Tables.AddRange(tables);
            return set;
        }

        [Fact]
        public void ShopsAreCreatedReadUpdatedAndDeleted()
        {
            // A shop row of its own: the test shop already has one under its name.
            string name = "crud" + this.shop.Name;
            // The proxy fields are filled so that the update below can show that turning the proxy
            // off drops the address.
            ShopInfo info = new ShopInfo { ShopName = name, ServiceUrl = "http://127.0.0.1:1/api.asmx", AdminName = "admin", Password = "pw", Key = "k", IV = "iv", DomainName = "127.0.0.1:1", ShopVersion = "1.0", Enabled = true, UseProxy = true, ProxyAddress = "proxy", ProxyPort = 8080 };
            // The shop row is deleted in finally even when an assertion fails. The result is
            // asserted only afterwards, so a failing assertion is still the one reported.
            bool deleted = false;
            Assert.True(LocalHelper.CreateShop(info));
            try
            {
                ShopInfo read = LocalHelper.GetShopInfo(name);
                Assert.True(read.ShopId > 0);
                Assert.Equal("admin", read.AdminName);
                Assert.Equal("proxy", read.ProxyAddress);
                Assert.Equal(8080, read.ProxyPort);
                // A field that was never set reads back as null.
                Assert.Null(read.ProxyUsername);
                Assert.True(LocalHelper.GetAllShop().ContainsKey(name));

                read.AdminName = "owner";
                // Saving with UseProxy off must clear the stored ProxyAddress, as the read-back
                // shows.
                read.UseProxy = false;
                Assert.True(LocalHelper.UpdateShop(read));
                ShopInfo updated = LocalHelper.GetShopInfo(name);
                Assert.Equal("owner", updated.AdminName);
                Assert.False(updated.UseProxy);
                Assert.Null(updated.ProxyAddress);
            }
            finally
            {
                deleted = LocalHelper.DeleteShop(name);
            }
            Assert.True(deleted);
            // A deleted shop reads back as null.
            Assert.Null(LocalHelper.GetShopInfo(name));
        }

        [Fact]
        public void ValidateUserComparesTheHashOfThePassword()
        {
            // Logins are kept in the shared system database, not in the shop's own file.
            string system = "Data Source=" + TestShop.Output + "system/Assistant.mdb";
            // The OleDb parameter type is taken from the assembly under the db alias. The password
            // is stored exactly as Cryptographer.HashPassword returns it, and ValidateUser must
            // hash the input the same way to match.
            AccessHelps.ExecuteNonQuery(system, CommandType.Text, "INSERT INTO Managers (Username, [Password]) VALUES (@Username, @Password)", new db::System.Data.OleDb.OleDbParameter("@Username", this.shop.Name), new db::System.Data.OleDb.OleDbParameter("@Password", Cryptographer.HashPassword("s3cret")));
            try
            {
                Assert.True(LocalHelper.ValidateUser(this.shop.Name, "s3cret"));
                Assert.False(LocalHelper.ValidateUser(this.shop.Name, "wrong"));
                // An empty password fails just like a wrong one.
                Assert.False(LocalHelper.ValidateUser(this.shop.Name, ""));
            }
            finally
            {
                // Removes the manager row again so the shared system database is left as it was.
                AccessHelps.ExecuteNonQuery(system, CommandType.Text, "DELETE FROM Managers WHERE Username = @Username", new db::System.Data.OleDb.OleDbParameter("@Username", this.shop.Name));
            }
        }

        [Fact]
        public void AddProductCopiesItsImageIntoTheShopAndReadsBack()
        {
            // Every field is set except MarketPrice and DataFromId, so the read-back shows how
            // unset values come back.
            ProductInfo product = new ProductInfo { ProductName = "帆布包", SKU = "A-1", CategoryId = 3, TypeId = 2, BrandId = 4, SupplierId = 5, Weight = 300, Stock = 7, CostPrice = 10.5m, SalePrice = 19.9m, Hotsale = true, Upselling = false, Description = "<p>好</p>", AddedDate = new DateTime(2024, 5, 6, 7, 8, 9), InFocusImageUrl = this.Image("photo.jpg"), DataFrom = ProductFrom.Taobao };
            ProductInfo read = this.Get(this.Add(product));

            Assert.Equal("帆布包", read.ProductName);
            Assert.Equal(3, read.CategoryId);
            Assert.Equal(2, read.TypeId);
            Assert.Equal(300, read.Weight);
            // An unset MarketPrice reads back null, while an unset DataFromId reads back as an
            // empty string.
            Assert.Null(read.MarketPrice);
            Assert.Equal(10.5m, read.CostPrice);
            Assert.Equal(19.9m, read.SalePrice);
            Assert.True(read.Hotsale);
            Assert.False(read.Upselling);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), read.AddedDate);
            Assert.Equal(ProductFrom.Taobao, read.DataFrom);
            Assert.Equal(string.Empty, read.DataFromId);
            // The image is copied into the shop's images folder, and the thumbnail path points at
            // the same copied file.
            Assert.StartsWith(this.shop.Folder + "images/", read.InFocusImageUrl);
            Assert.True(File.Exists(read.InFocusImageUrl));
            Assert.Equal(read.InFocusImageUrl, read.ThumbnailsUrl);
            Assert.Contains("A-1", ShopHelper.GetProductSKU(this.shop.Name));
        }

        [Fact]
        public void UpdateProductWritesFieldsAndImageAndDeleteKeepsImagesUnlessAsked()
        {
            // The first byte of a.jpg is 1. b.jpg, written with 9, replaces it in the update.
            int id = this.Add(new ProductInfo { ProductName = "旧名", SKU = "U-1", SalePrice = 5m, InFocusImageUrl = this.Image("a.jpg") });
            ProductInfo product = this.Get(id);
            string stored = product.InFocusImageUrl;
            product.ProductName = "新名";
            product.Stock = 9;
            product.MarketPrice = 8m;

            // UpdateProduct returns the count of rows changed. The new image is written over the
            // stored file, not to a new path, so the path stays the same while its first byte
            // becomes 9.
            Assert.Equal(1, ShopHelper.UpdateProduct(product, this.Image("b.jpg", 9), this.shop.Name));
            ProductInfo read = this.Get(id);
            Assert.Equal("新名", read.ProductName);
            Assert.Equal(9, read.Stock);
            Assert.Equal(8m, read.MarketPrice);
            Assert.Equal(stored, read.InFocusImageUrl);
            Assert.Equal(9, File.ReadAllBytes(stored)[0]);

            // Without the images flag the product row is removed, but its image file stays on
            // disk.
            ShopHelper.DeleteProduct(this.shop.Name, id);
            Assert.Null(this.Get(id));
            Assert.True(File.Exists(stored));
        }

        [Fact]
        public void ProductGridHasTheGridShapeAndFiltersByCategoryNameSkuAndBrand()
        {
            // Sets up type 2 and a two-level category tree in which category 5 is a child of 1,
            // and 1 has no parent.
            ShopHelper.UpdateProductTypes(Set(Table("ProductTypes", "TypeId:Int32,TypeName:String", new object[] { 2, "服装" })), this.shop.Name);
            ShopHelper.UpdateCategories(Set(Table("Categories", "CategoryId:Int32,CategoryName:String,ParentCategoryId:Int32,Depth:Int32,DisplaySequence:Int32", new object[] { 1, "女装", DBNull.Value, 1, 1 }, new object[] { 5, "裙子", 1, 2, 1 })), this.shop.Name);
            this.Add(new ProductInfo { ProductName = "红色裙子", SKU = "R-1", CategoryId = 5, TypeId = 2, BrandId = 1 });
            this.Add(new ProductInfo { ProductName = "蓝色裙子", SKU = "B-2", CategoryId = 5, BrandId = 2 });
            this.Add(new ProductInfo { ProductName = "红帽", SKU = "R-3", CategoryId = 1 });

            DataTable grid = ShopHelper.GetProducts(this.shop.Name, new ProductQuery()).Tables[0];
            foreach (string column in new string[] { "ProductId", "SKU", "ProductName", "ProductTypeName", "AuctionTypeName", "FullCategoryName", "CostPrice", "MarketPrice", "SalePrice" })
            {
                Assert.True(grid.Columns.Contains(column), column);
            }
            Assert.Equal(typeof(int), grid.Columns["ProductId"].DataType);
            DataRow first = grid.Rows[0];
            Assert.Equal("服装", first["ProductTypeName"]);
            // FullCategoryName joins the parent and child names with " > ".
            Assert.Equal("女装 > 裙子", first["FullCategoryName"]);

            // Rows come back in insertion order.
            Assert.Equal(new[] { "R-1", "B-2", "R-3" }, this.Skus(new ProductQuery()));
            Assert.Equal(new[] { "R-1", "B-2" }, this.Skus(new ProductQuery { CategoryId = 5 }));
            // The name filter matches text anywhere in the name: "裙子" sits inside "蓝色裙子", and with
            // brand 2 added only B-2 is left, so the filters combine.
            Assert.Equal(new[] { "R-1", "R-3" }, this.Skus(new ProductQuery { ProductName = "红" }));
            Assert.Equal(new[] { "R-1", "R-3" }, this.Skus(new ProductQuery { SKU = "R-" }));
            Assert.Equal(new[] { "B-2" }, this.Skus(new ProductQuery { ProductName = "裙子", BrandId = 2 }));
        }

        [Fact]
        public void UpdateStocksSetsOrComputesWholeNumbersAndRefusesDivisionByZero()
        {
            // a and b start with no stock. c has 1 and is left out of ids, to show that unchosen
            // rows keep their value.
            int a = this.Add(new ProductInfo { ProductName = "a", SKU = "S-1" });
            int b = this.Add(new ProductInfo { ProductName = "b", SKU = "S-2" });
            int c = this.Add(new ProductInfo { ProductName = "c", SKU = "S-3", Stock = 1 });
            List<int> ids = new List<int> { a, b };

            // NewData sets 11. Dividing by 4 gives 2.75, which is stored as 3, so the results are
            // rounded to whole numbers rather than cut.
            Assert.Equal(2, ShopHelper.UpdateStocks(ids, 11, 0m, ComputerType.NewData, this.shop.Name));
            Assert.Equal(2, ShopHelper.UpdateStocks(ids, null, 4m, ComputerType.Division, this.shop.Name));
            Assert.Equal(3, this.Get(a).Stock);
            // Starting from 3: times 2 gives 6, plus 4 gives 10, minus 3 gives 7, the same for a
            // and b.
            ShopHelper.UpdateStocks(ids, null, 2m, ComputerType.Times, this.shop.Name);
            ShopHelper.UpdateStocks(ids, null, 4m, ComputerType.Plus, this.shop.Name);
            ShopHelper.UpdateStocks(ids, null, 3m, ComputerType.Minus, this.shop.Name);
            Assert.Equal(7, this.Get(b).Stock);
            // Dividing by zero changes nothing and reports 0 rows.
            Assert.Equal(0, ShopHelper.UpdateStocks(ids, null, 0m, ComputerType.Division, this.shop.Name));
            Assert.Equal(7, this.Get(b).Stock);
            Assert.Equal(1, this.Get(c).Stock);
        }

        [Fact]
        public void UpdateWeightSetsANewValueThatMayBeEmptyOrComputes()
        {
            int a = this.Add(new ProductInfo { ProductName = "a", SKU = "W-1" });
            List<int> ids = new List<int> { a };

            // 300 times 1.5 gives 450.
            Assert.Equal(1, ShopHelper.UpdateWeight(ids, 300, 0m, ComputerType.NewData, this.shop.Name));
            Assert.Equal(1, ShopHelper.UpdateWeight(ids, null, 1.5m, ComputerType.Times, this.shop.Name));
            Assert.Equal(450, this.Get(a).Weight);
            // NewData with a null value stores no weight.
            Assert.Equal(1, ShopHelper.UpdateWeight(ids, null, 0m, ComputerType.NewData, this.shop.Name));
            Assert.Null(this.Get(a).Weight);
        }

        [Fact]
        public void UpdatePriceComputesOneOfTheThreePricesFromAnotherAndRejectsTheRest()
        {
            int a = this.Add(new ProductInfo { ProductName = "a", SKU = "P-1", CostPrice = 10m, SalePrice = 1m });
            int b = this.Add(new ProductInfo { ProductName = "b", SKU = "P-2", SalePrice = 1m });
            List<int> ids = new List<int> { a, b };

            // b has no cost price to compute from, so only a changes
            Assert.Equal(1, ShopHelper.UpdatePrice(ids, "SalePrice", "CostPrice", "/", 3m, this.shop.Name));
            // 10 / 3 is stored as 3.33, with two decimal places.
            Assert.Equal(3.33m, this.Get(a).SalePrice);
            Assert.Equal(1m, this.Get(b).SalePrice);
            // MarketPrice = SalePrice + 0.5, so a gets 3.83 and b gets 1.5. Both count because
            // both have a sale price.
            Assert.Equal(2, ShopHelper.UpdatePrice(ids, "MarketPrice", "SalePrice", "+", 0.5m, this.shop.Name));
            Assert.Equal(3.83m, this.Get(a).MarketPrice);

            // Each of these is refused and reports 0: a target that is not a price, an empty
            // source column, an unknown operator, and division by zero. a keeps 3.33 throughout.
            Assert.Equal(0, ShopHelper.UpdatePrice(ids, "Stock", "CostPrice", "+", 1m, this.shop.Name));
            Assert.Equal(0, ShopHelper.UpdatePrice(ids, "SalePrice", string.Empty, "+", 1m, this.shop.Name));
            Assert.Equal(0, ShopHelper.UpdatePrice(ids, "SalePrice", "CostPrice", "%", 1m, this.shop.Name));
            Assert.Equal(0, ShopHelper.UpdatePrice(ids, "SalePrice", "CostPrice", "/", 0m, this.shop.Name));
            Assert.Equal(3.33m, this.Get(a).SalePrice);

            // UpdateNewPrice writes one fixed value to every chosen product, and Weight is refused
            // as its column.
            Assert.Equal(2, ShopHelper.UpdateNewPrice(ids, "CostPrice", 7.25m, this.shop.Name));
            Assert.Equal(7.25m, this.Get(b).CostPrice);
            Assert.Equal(0, ShopHelper.UpdateNewPrice(ids, "Weight", 1m, this.shop.Name));
        }

        [Fact]
        public void UpdateCategoryAndTheFiveFlagsChangeOnlyTheChosenProducts()
        {
            // Only a is passed in ids.
            int a = this.Add(new ProductInfo { ProductName = "a", SKU = "F-1" });
            int b = this.Add(new ProductInfo { ProductName = "b", SKU = "F-2" });
            List<int> ids = new List<int> { a };

            Assert.Equal(1, ShopHelper.UpdateCategory(ids, 9, this.shop.Name));
            Assert.Equal(1, ShopHelper.UpdateUpselling(ids, false, this.shop.Name));
            Assert.Equal(1, ShopHelper.UpdateLatest(ids, true, this.shop.Name));
            Assert.Equal(1, ShopHelper.UpdateHotsale(ids, true, this.shop.Name));
            Assert.Equal(1, ShopHelper.UpdateRecommended(ids, true, this.shop.Name));
            Assert.Equal(1, ShopHelper.UpdateSpecialOffer(ids, true, this.shop.Name));

            ProductInfo changed = this.Get(a);
            Assert.Equal(9, changed.CategoryId);
            Assert.False(changed.Upselling);
            Assert.True(changed.Latest && changed.Hotsale && changed.Recommended && changed.SpecialOffer);
            ProductInfo other = this.Get(b);
            // b shows what is stored for a product added without these fields: category 0,
            // upselling on, and the other four flags off.
            Assert.Equal(0, other.CategoryId);
            Assert.True(other.Upselling);
            Assert.False(other.Latest || other.Hotsale || other.Recommended || other.SpecialOffer);
        }

        [Fact]
        public void LookupUpdatesReplaceTheShopsRows()
        {
            ShopHelper.UpdateSuppliers(Set(Table("Suppliers", "SupplierId:Int32,SupplierName:String", new object[] { 1, "旧" })), this.shop.Name);
            // The second call replaces the first, so supplier 1 is gone and only 7 and 8 remain.
            ShopHelper.UpdateSuppliers(Set(Table("Suppliers", "SupplierId:Int32,SupplierName:String", new object[] { 7, "甲" }, new object[] { 8, "乙" })), this.shop.Name);
            ShopHelper.UpdateBrandCategories(Set(Table("BrandCategories", "BrandId:Int32,BrandName:String", new object[] { 3, "牌" })), this.shop.Name);
            ShopHelper.UpdateProductTypes(Set(Table("ProductTypes", "TypeId:Int32,TypeName:String", new object[] { 4, "型" })), this.shop.Name);
            ShopHelper.UpdateCategories(Set(Table("Categories", "CategoryId:Int32,CategoryName:String,ParentCategoryId:Int32,Depth:Int32,DisplaySequence:Int32", new object[] { 2, "男装", DBNull.Value, 1, 2 }, new object[] { 1, "女装", DBNull.Value, 1, 1 }, new object[] { 5, "裙子", 1, 2, 1 })), this.shop.Name);
            ShopHelper.UpdateAttributes(Set(Table("Attributes", "AttributeId:Int32,AttributeName:String,TypeId:Int32,DisplaySequence:Int32", new object[] { 6, "颜色", 4, 1 }), Table("AttributeValues", "ValueId:Int32,AttributeId:Int32,ValueStr:String,DisplaySequence:Int32", new object[] { 1, 6, "红", 1 }, new object[] { 2, 6, "蓝", 2 })), this.shop.Name);

            DataTable suppliers = ShopHelper.GetSuppliers(this.shop.Name);
            // GetSuppliers returns a leading "无" row ahead of the shop's rows, so supplier 8 sits
            // at index 2.
            Assert.Equal(new[] { "无", "甲", "乙" }, suppliers.Rows.Cast<DataRow>().Select(r => (string)r["SupplierName"]));
            Assert.Equal(8, suppliers.Rows[2]["SupplierId"]);
            // The brand and type lookups are likewise read at index 1, after a leading row.
            Assert.Equal("牌", ShopHelper.GetBrandCategories(this.shop.Name).Rows[1]["BrandName"]);
            Assert.Equal("型", ShopHelper.GetProductTypes(this.shop.Name).Rows[1]["TypeName"]);
            // The given label comes first, then categories by DisplaySequence, each child right
            // after its parent and indented four spaces at depth 2. So 女装 and 裙子 precede 男装,
            // although 男装 was given first.
            Assert.Equal(new[] { "全部", "女装", "    裙子", "男装" }, ShopHelper.GetCategoryDatasource(this.shop.Name, "全部").Select(c => c.Name));
            string data = ConnectionHelper.GetShopConnectionString(this.shop.Name);
            // Both values of attribute 6, sent in the second table of the same set, are stored.
            Assert.Equal(2, AccessHelps.ExecuteScalar(data, CommandType.Text, "SELECT COUNT(*) FROM AttributeValues WHERE AttributeId = 6"));
            // A failed query is an error, not a count of 0.
            Assert.ThrowsAny<System.Data.Common.DbException>(() => AccessHelps.ExecuteScalar(data, CommandType.Text, "SELECT COUNT(*) FROM NoSuchTable"));
        }

        [Fact]
        public void DownloadedProductKeepsTheShopsIdAndItsRowsUntilDeletedWithImages()
        {
            // Both image paths are in the work folder, so their deletion can be checked at the
            // end.
            string focus = this.Image("focus.jpg");
            string album = this.Image("album.jpg");
            // 42 is the shop's own id. Locally the product gets a new id and keeps 42 as
            // DataFromId.
            DataTable products = Table("Products", "ProductId:Int32,CategoryId:Int32,TypeId:Int32,BrandId:Int32,SKU:String,SupplierId:Int32,ProductName:String,ShortDescription:String,Unit:String,Weight:Int32,Description:String,Title:String,Meta_Description:String,Meta_Keywords:String,ThumbnailsUrl:String,InFocusImageUrl:String,Recommended:Boolean,Hotsale:Boolean,Latest:Boolean,SpecialOffer:Boolean,CostPrice:Decimal,MarketPrice:Decimal,SalePrice:Decimal,Upselling:Boolean,Stock:Int32,QuantityLimit:Int32,MinQuantity:Int32,AddedDate:DateTime,VistiCounts:Int32,DisplaySequence:Int32",
                new object[] { 42, 1, 2, 3, "D-1", 4, "下载的包", "", "个", 100, "desc", "", "", "", "/Storage/t.jpg", focus, false, true, false, false, 1m, 2m, 3m, true, 5, 0, 1, new DateTime(2024, 1, 2), 7, 0 });
            // The SKU row for 43 belongs to another product and must not be taken.
            DataTable skus = Table("ProductSKUs", "ProductId:Int32,SKU:String,Stock:Int32,SalePrice:Decimal", new object[] { 42, "D-1-S", 2, 3.5m }, new object[] { 43, "other", 1, 1m });
            DataTable attributes = Table("ProductAttributes", "ProductId:Int32,AttributeId:Int32,ValueId:Int32", new object[] { 42, 8, 9 });
            DataTable images = Table("ProductImages", "ProductId:Int32,ImageUrl:String", new object[] { 42, album });

            Assert.True(ShopHelper.DownloaderProduct(products.Rows[0], skus, attributes, images, this.shop.Name));
            int id = (int)ShopHelper.GetProducts(this.shop.Name, new ProductQuery { SKU = "D-1" }).Tables[0].Rows[0]["ProductId"];
            ProductInfo product = this.Get(id);
            Assert.Equal(ProductFrom.DownLoad, product.DataFrom);
            // DataFromId holds the shop's id as text, and the visit count of 7 is kept.
            Assert.Equal("42", product.DataFromId);
            Assert.Equal(7, product.VistiCounts);

            List<int> ids = new List<int> { id };
            // The upload lookups are dictionaries keyed by the local id. Each table is named after
            // its source table, and its ProductId is rewritten to the local id.
            DataTable upload = ShopHelper.GetUploadProducts(this.shop.Name, ids);
            Assert.Equal("42", upload.Rows[0]["DataFromId"]);
            DataTable uploadSkus = ShopHelper.GetUploadProductSKUs(this.shop.Name, ids)[id];
            Assert.Equal("ProductSKUs", uploadSkus.TableName);
            // Single shows that the row for 43 was left out.
            Assert.Equal(id, Assert.Single(uploadSkus.Rows.Cast<DataRow>())["ProductId"]);
            Assert.Equal(3.5m, uploadSkus.Rows[0]["SalePrice"]);
            DataTable uploadAttributes = ShopHelper.GetUploadProductAttributes(this.shop.Name, ids)[id];
            Assert.Equal("ProductAttributes", uploadAttributes.TableName);
            Assert.Equal(9, uploadAttributes.Rows[0]["ValueId"]);
            DataTable uploadImages = ShopHelper.GetUploadProductImages(this.shop.Name, ids)[id];
            Assert.Equal("ProductImages", uploadImages.TableName);
            // The album image path is kept as given.
            Assert.Equal(album, uploadImages.Rows[0]["ImageUrl"]);

            // With the images flag, the files at both given paths are deleted too. The lookups
            // still return a table for the id, but with no rows.
            ShopHelper.DeleteProduct(this.shop.Name, id, true);
            Assert.Null(this.Get(id));
            Assert.False(File.Exists(focus) || File.Exists(album));
            Assert.Empty(ShopHelper.GetUploadProductSKUs(this.shop.Name, ids)[id].Rows);
            Assert.Empty(ShopHelper.GetUploadProductAttributes(this.shop.Name, ids)[id].Rows);
            Assert.Empty(ShopHelper.GetUploadProductImages(this.shop.Name, ids)[id].Rows);
        }

        [Fact]
        public void MallExportIsReadBackByGetFileProductsWithItsImages()
        {
            int id = this.Add(new ProductInfo { ProductName = "导出", SKU = "E-1", SalePrice = 12.5m, Stock = 3, InFocusImageUrl = this.Image("e.jpg") });
            string data = this.work + "export.mdb";
            // Arguments are the ids, the work folder, the database file, an images folder and a
            // readme path. GetFileProducts reads the database back and resolves image paths into
            // that images folder.
            ShopHelper.SaveToLanvozaMDB(this.shop.Name, new List<int> { id }, this.work, data, this.work + "images", this.work + "说明.txt");

            ProductInfo product = Assert.Single(ShopHelper.GetFileProducts(data));
            Assert.Equal("导出", product.ProductName);
            Assert.Equal(12.5m, product.SalePrice);
            Assert.Equal(3, product.Stock);
            Assert.StartsWith(this.work + "images/", product.InFocusImageUrl);
            Assert.True(File.Exists(product.InFocusImageUrl));
            Assert.True(File.Exists(this.work + "说明.txt"));
        }

        [Fact]
        public void CsvExportsPutValuesWhereTheImportersReadThem()
        {
            // The description has a quote and a comma so that its survival through CSV writing can
            // be checked.
            string description = "<p class=\"x\">好, 很好</p>";
            List<int> ids = new List<int> { this.Add(new ProductInfo { ProductName = "包", SKU = "C-1", SalePrice = 9.5m, Stock = 4, Weight = 200, Description = description, InFocusImageUrl = this.Image("c.jpg") }) };

            ShopHelper.SaveToTaobaoCSV(new TaobaoSettings { SaleType = "b", Day = 14 }, this.shop.Name, ids, this.work, this.work + "tb.csv", this.work + "tb", this.work + "tb.txt");
            // The first line is a header. The fields are tab-separated, with name, sale type,
            // price, stock and days at 0, 6, 7, 9 and 10.
            string[] taobao = File.ReadAllLines(this.work + "tb.csv", Encoding.Default)[1].Split('\t');
            Assert.Equal(new[] { "包", "b", "9.5", "4", "14" }, new[] { taobao[0], taobao[6], taobao[7], taobao[9], taobao[10] });
            // Field 35 names the picture followed by ":0:0:|;". Swapping that suffix for ".tbi"
            // gives the file in the tb folder; for example, "abc:0:0:|;" becomes "abc.tbi".
            Assert.EndsWith(":0:0:|;", taobao[35]);
            Assert.True(File.Exists(this.work + "tb/" + taobao[35].Replace(":0:0:|;", ".tbi")));

            ShopHelper.SaveToPaipaiCSV(new PaipaiSettings(), this.shop.Name, ids, this.work, this.work + "pp.csv", this.work + "pp", this.work + "pp.txt");
            string[] paipai = File.ReadAllLines(this.work + "pp.csv", Encoding.Default)[1].Split('\t');
            // Name, stock, weight and price sit at 1, 5, 6 and 10, where the Paipai import reads
            // name, weight and price. Field 25 names the picture and field 30 names the
            // description file, both in the pp folder.
            Assert.Equal(new[] { "包", "4", "200", "9.5" }, new[] { paipai[1], paipai[5], paipai[6], paipai[10] });
            Assert.True(File.Exists(this.work + "pp/" + paipai[25]));
            // The description file is read as GB2312 and must equal the original, quote and comma
            // included.
            Assert.Equal(description, File.ReadAllText(this.work + "pp/" + paipai[30], Encoding.GetEncoding("gb2312")));

            ShopHelper.SaveToEbayCSV(new EbaySettings { Day = 7 }, this.shop.Name, ids, this.work, this.work + "eb.csv", this.work + "eb", this.work + "eb.txt");
            string record = File.ReadAllLines(this.work + "eb.csv", Encoding.Default)[1];
            // The record ends with the same five zeros that the Ebay import test writes.
            Assert.EndsWith(",,0,0,0,0,0", record);
            string[] ebay = record.Split(',');
            // The name is quoted, and days, stock and price sit at 1, 2 and 5.
            Assert.Equal(new[] { "\"包\"", "7", "4", "9.5" }, new[] { ebay[0], ebay[1], ebay[2], ebay[5] });
            // Split ignores quotes, so a comma inside an earlier quoted field would shift indexes
            // counted from the start; counting from the end keeps this field's place. Dropping its
            // last three characters leaves a path that must exist.
            string image = ebay[ebay.Length - 82 + 4];
            Assert.True(File.Exists(image.Substring(0, image.Length - 3)));
        }
    }
}
