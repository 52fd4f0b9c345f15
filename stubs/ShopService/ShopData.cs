/*
 * Part of the stand-in for the web shop's server: the shop's own data, in the tables and columns
 * that its SOAP service hands out (the data contract of the program's shop service). It is read
 * from shop.xml in the working data folder at start, with uploaded images in Storage/ beside it,
 * and written back whenever a product is stored.
 */
using System;
using System.Data;
using System.IO;

namespace ShopService
{
    internal static class ShopData
    {
        public const string FileName = "shop.xml";

        public static readonly object Sync = new object();

        public static DataSet Data;

        public static string Folder;

        public static string StorageFolder;

        public static string AdminName;

        public static string EncryptedPassword;

        public static string Domain;

        public static string Version;

        public static void Open(string folder, string adminName, string encryptedPassword, string domain, string version)
        {
            Folder = folder;
            StorageFolder = Path.Combine(folder, "Storage");
            AdminName = adminName;
            EncryptedPassword = encryptedPassword;
            Domain = domain;
            Version = version;

            DataSet data = new DataSet("ShopData");
            AddTable(data, "Suppliers", "SupplierId int, SupplierName string");
            AddTable(data, "ProductTypes", "TypeId int, TypeName string");
            AddTable(data, "BrandCategories", "BrandId int, BrandName string");
            AddTable(data, "Categories", "CategoryId int, CategoryName string, ParentCategoryId int, Depth int, DisplaySequence int");
            AddTable(data, "Attributes", "AttributeId int, AttributeName string, TypeId int, DisplaySequence int");
            AddTable(data, "AttributeValues", "ValueId int, AttributeId int, ValueStr string, DisplaySequence int");
            AddTable(data, "Products", "ProductId int, CategoryId int, TypeId int, BrandId int, SKU string, SupplierId int, "
                + "ProductName string, ShortDescription string, Unit string, Weight int, Description string, Title string, "
                + "Meta_Description string, Meta_Keywords string, ThumbnailsUrl string, InFocusImageUrl string, "
                + "Recommended bool, Hotsale bool, Latest bool, SpecialOffer bool, CostPrice decimal, MarketPrice decimal, "
                + "SalePrice decimal, Upselling bool, Stock int, QuantityLimit int, MinQuantity int, AddedDate DateTime, "
                + "VistiCounts int, DisplaySequence int");
            AddTable(data, "ProductSKUs", "ProductId int, SKU string, Stock int, SalePrice decimal");
            AddTable(data, "ProductAttributes", "ProductId int, AttributeId int, ValueId int");
            AddTable(data, "ProductImages", "ProductId int, ImageUrl string");
            data.ReadXml(Path.Combine(folder, FileName), XmlReadMode.IgnoreSchema);
            data.AcceptChanges();
            Data = data;
        }

        public static void Save()
        {
            Data.AcceptChanges();
            Data.WriteXml(Path.Combine(Folder, FileName));
        }

        // columns: "Name type, Name type, ..." with type int, string, bool, decimal or DateTime
        private static void AddTable(DataSet data, string tableName, string columns)
        {
            DataTable table = data.Tables.Add(tableName);
            foreach (string column in columns.Split(','))
            {
                string[] parts = column.Trim().Split(' ');
                Type type = parts[1] == "int" ? typeof(int) : parts[1] == "bool" ? typeof(bool) : parts[1] == "decimal" ? typeof(decimal)
                    : parts[1] == "DateTime" ? typeof(DateTime) : typeof(string);
                table.Columns.Add(parts[0], type);
            }
        }
    }
}
