using System;
using System.Collections.Generic;
using System.Data;
using Lanvoza.Assistant.Common;

namespace Lanvoza.Assistant.DB
{
    // SKELETON: signatures as ShopHelper calls them; the bodies are being written.
    public sealed class ShopProvider
    {
        private ShopProvider()
        {
        }

        public static IList<ProductInfo> GetProducts(string connectionString) { throw new NotImplementedException(); }
        public static DataTable GetProducts(string shopName, IList<int> productIds) { throw new NotImplementedException(); }
        public static DataSet GetProducts(string shopName, ProductQuery query) { throw new NotImplementedException(); }
        public static ProductInfo GetProductDetails(string shopName, int productId) { throw new NotImplementedException(); }
        public static IList<string> GetProductImages(string shopName, int productId) { throw new NotImplementedException(); }
        public static IList<string> GetProductSKU(string shopName) { throw new NotImplementedException(); }
        public static bool AddProduct(string shopName, ProductInfo product) { throw new NotImplementedException(); }
        public static int UpdateProduct(ProductInfo product, string shopName) { throw new NotImplementedException(); }
        public static void DeleteProduct(string shopName, int productId) { throw new NotImplementedException(); }
        public static bool DownloaderProduct(DataRow product, DataTable skusTable, DataTable attributeTable, DataTable imageTable, string shopName) { throw new NotImplementedException(); }

        public static void SaveToLanvozaDBM(string shopName, IList<int> exportProducts, string dataFileName, string imagePath) { throw new NotImplementedException(); }
        public static void SaveToTaobaoCSV(TaobaoSettings settings, string shopName, IList<int> exportProducts, string dataFilename, string imagePath) { throw new NotImplementedException(); }
        public static void SaveToPaipaiCSV(PaipaiSettings settings, string shopName, IList<int> exportProducts, string dataFilename, string imagePath) { throw new NotImplementedException(); }
        public static void SaveToEbayCSV(EbaySettings settings, string shopName, IList<int> exportProducts, string dataFilename, string imagePath) { throw new NotImplementedException(); }

        public static Dictionary<int, DataTable> GetUploadProductImages(string shopName, IList<int> productIds) { throw new NotImplementedException(); }
        public static Dictionary<int, DataTable> GetUploadProductAttributes(string shopName, IList<int> productIds) { throw new NotImplementedException(); }
        public static Dictionary<int, DataTable> GetUploadProductSKUs(string shopName, IList<int> productIds) { throw new NotImplementedException(); }

        public static int UpdateStock(IList<int> productIds, int? newData, decimal data, ComputerType computerType, string shopName) { throw new NotImplementedException(); }
        public static int UpdatePrice(IList<int> productIds, string updatePriceType, string priceType, string computerType, decimal data, string shopName) { throw new NotImplementedException(); }
        public static int UpdateNewPirce(IList<int> productIds, string updatePriceType, decimal newData, string shopName) { throw new NotImplementedException(); }
        public static int UpdateWeight(IList<int> productIds, int? newData, decimal data, ComputerType computerType, string shopName) { throw new NotImplementedException(); }
        public static int UpdateCategory(IList<int> productIds, int categoryId, string shopName) { throw new NotImplementedException(); }
        public static int UpdateUpselling(IList<int> productIds, bool isUpselling, string shopName) { throw new NotImplementedException(); }
        public static int UpdateLatest(IList<int> productIds, bool isLatest, string shopName) { throw new NotImplementedException(); }
        public static int UpdateHotsale(IList<int> productIds, bool isHotsale, string shopName) { throw new NotImplementedException(); }
        public static int UpdateRecommended(IList<int> productIds, bool isRecommended, string shopName) { throw new NotImplementedException(); }
        public static int UpdateSpecialOffer(IList<int> productIds, bool isSpecialOffer, string shopName) { throw new NotImplementedException(); }

        public static DataTable GetSuppliers(string shopName) { throw new NotImplementedException(); }
        public static DataTable GetBrandCategories(string shopName) { throw new NotImplementedException(); }
        public static DataTable GetProductTypes(string shopName) { throw new NotImplementedException(); }
        public static DataTable GetCategories(string shopName) { throw new NotImplementedException(); }
        public static void UpdateSuppliers(DataSet supplierSet, string shopName) { throw new NotImplementedException(); }
        public static void UpdateProductTypes(DataSet typeSet, string shopName) { throw new NotImplementedException(); }
        public static void UpdateBrandCategories(DataSet brandCategorySet, string shopName) { throw new NotImplementedException(); }
        public static void UpdateCategories(DataSet categorySet, string shopName) { throw new NotImplementedException(); }
        public static void UpdateAttributes(DataSet attributeSet, string shopName) { throw new NotImplementedException(); }
    }
}
