/*
 * Part of the stand-in for the web shop's server: the SOAP web service (api.asmx) that the
 * program's LanvozaService proxy calls, document/literal in the namespace
 * http://www.shopservice.example/, each method over the shop's own data (ShopData). The program
 * sends the owner's admin name and encrypted password as HTTP Basic credentials; TestConnection
 * answers whether they fit, every other method refuses a request without them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace ShopService
{
    [WebService(Namespace = "http://www.shopservice.example/")]
    public class Api : WebService
    {
        [WebMethod]
        public bool TestConnection()
        {
            return this.IsOwner();
        }

        [WebMethod]
        public string GetSettings()
        {
            this.DemandOwner();
            return ShopData.Domain + ";" + ShopData.Version;
        }

        [WebMethod]
        public DataSet GetSuppliers()
        {
            this.DemandOwner();
            return CopyTables("Suppliers");
        }

        [WebMethod]
        public DataSet GetProductTypes()
        {
            this.DemandOwner();
            return CopyTables("ProductTypes");
        }

        [WebMethod]
        public DataSet GetBrandCategories()
        {
            this.DemandOwner();
            return CopyTables("BrandCategories");
        }

        [WebMethod]
        public DataSet GetCategories()
        {
            this.DemandOwner();
            return CopyTables("Categories");
        }

        [WebMethod]
        public DataSet GetAttributes()
        {
            this.DemandOwner();
            return CopyTables("Attributes", "AttributeValues");
        }

        /// <summary>
        /// The products that the filter (a DataTable.Select expression; empty for all) picks, then
        /// their SKU, attribute and image rows.
        /// </summary>
        [WebMethod]
        public DataSet DownloadProducts(string query)
        {
            this.DemandOwner();
            lock (ShopData.Sync)
            {
                DataSet result = new DataSet("Products");
                DataTable products = ShopData.Data.Tables["Products"].Clone();
                foreach (DataRow product in ShopData.Data.Tables["Products"].Select(string.IsNullOrEmpty(query) ? null : query))
                    products.ImportRow(product);
                result.Tables.Add(products);
                foreach (string tableName in new string[] { "ProductSKUs", "ProductAttributes", "ProductImages" })
                {
                    DataTable table = ShopData.Data.Tables[tableName].Clone();
                    foreach (DataRow product in products.Rows)
                    {
                        foreach (DataRow row in ShopData.Data.Tables[tableName].Select("ProductId = " + (int)product["ProductId"]))
                            table.ImportRow(row);
                    }
                    result.Tables.Add(table);
                }
                return result;
            }
        }

        /// <summary>Stores a product's main picture; the stand-in makes no smaller thumbnail, both URLs name it.</summary>
        [WebMethod]
        public string UploadProductImage(byte[] fs, string filename)
        {
            this.DemandOwner();
            string url = StoreImage(fs, filename);
            return "x=" + url + "|y=" + url;
        }

        [WebMethod]
        public string UploadAlbumImage(byte[] fs, string filename)
        {
            this.DemandOwner();
            return StoreImage(fs, filename);
        }

        /// <summary>Adds a product under a new id of the shop's own.</summary>
        [WebMethod]
        public bool UploadProduct(string productInfo, DataTable productOptions, DataTable productAttributes, DataTable productImages)
        {
            this.DemandOwner();
            lock (ShopData.Sync)
            {
                DataTable products = ShopData.Data.Tables["Products"];
                int productId = products.Rows.Count == 0 ? 1 : (int)products.Compute("MAX(ProductId)", null) + 1;
                DataRow product = products.NewRow();
                product["ProductId"] = productId;
                SetValues(product, ParseInfo(productInfo));
                products.Rows.Add(product);
                StoreProductRows(productId, productOptions, productAttributes, productImages);
                ShopData.Save();
                return true;
            }
        }

        /// <summary>Updates the product whose id the info's ProductId line names; false when there is none.</summary>
        [WebMethod]
        public bool UpdateProduct(string productInfo, DataTable productOptions, DataTable productAttributes, DataTable productImages)
        {
            this.DemandOwner();
            Dictionary<string, string> info = ParseInfo(productInfo);
            int productId;
            if (!info.ContainsKey("ProductId") || !int.TryParse(info["ProductId"], out productId))
                return false;
            lock (ShopData.Sync)
            {
                DataRow[] found = ShopData.Data.Tables["Products"].Select("ProductId = " + productId);
                if (found.Length == 0)
                    return false;
                SetValues(found[0], info);
                StoreProductRows(productId, productOptions, productAttributes, productImages);
                ShopData.Save();
                return true;
            }
        }

        private bool IsOwner()
        {
            string header = this.Context.Request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return false;
            string pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return false;
            }
            int colon = pair.IndexOf(':');
            return colon >= 0 && pair.Substring(0, colon) == ShopData.AdminName && pair.Substring(colon + 1) == ShopData.EncryptedPassword;
        }

        private void DemandOwner()
        {
            if (!this.IsOwner())
                throw new SoapException("用户名或密码错误", SoapException.ClientFaultCode);
        }

        private static DataSet CopyTables(params string[] tableNames)
        {
            lock (ShopData.Sync)
            {
                DataSet result = new DataSet(tableNames[0]);
                foreach (string tableName in tableNames)
                    result.Tables.Add(ShopData.Data.Tables[tableName].Copy());
                return result;
            }
        }

        /// <summary>Writes the bytes under Storage/ with a new name and returns its URL, relative to the shop.</summary>
        private static string StoreImage(byte[] fs, string filename)
        {
            // The program sends a path here when it runs outside Windows.
            string name = filename.Substring(filename.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
            string stored = Guid.NewGuid().ToString("N") + Path.GetExtension(name).ToLowerInvariant();
            File.WriteAllBytes(Path.Combine(ShopData.StorageFolder, stored), fs);
            return "/Storage/" + stored;
        }

        /// <summary>
        /// Reads the Key=value lines the program writes (one per line; line breaks inside a value
        /// sent as the text \r\n; numbers and dates in the current culture).
        /// </summary>
        private static Dictionary<string, string> ParseInfo(string productInfo)
        {
            Dictionary<string, string> info = new Dictionary<string, string>();
            foreach (string line in productInfo.Split('\n'))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                    info[line.Substring(0, equals)] = line.Substring(equals + 1).TrimEnd('\r').Replace("\\r\\n", "\r\n");
            }
            return info;
        }

        private static void SetValues(DataRow product, Dictionary<string, string> info)
        {
            foreach (KeyValuePair<string, string> item in info)
            {
                DataColumn column = product.Table.Columns[item.Key];
                if (column != null && column.ColumnName != "ProductId")
                    product[column] = Convert.ChangeType(item.Value, column.DataType, CultureInfo.CurrentCulture);
            }
        }

        private static void StoreProductRows(int productId, DataTable skus, DataTable attributes, DataTable images)
        {
            ReplaceRows(ShopData.Data.Tables["ProductSKUs"], productId, skus);
            ReplaceRows(ShopData.Data.Tables["ProductAttributes"], productId, attributes);
            ReplaceRows(ShopData.Data.Tables["ProductImages"], productId, images);
        }

        // A table that is not sent leaves the product's rows as they are.
        private static void ReplaceRows(DataTable table, int productId, DataTable sent)
        {
            if (sent == null)
                return;
            foreach (DataRow old in table.Select("ProductId = " + productId))
                old.Delete();
            foreach (DataRow row in sent.Rows)
            {
                DataRow added = table.NewRow();
                foreach (DataColumn column in table.Columns)
                {
                    if (sent.Columns.Contains(column.ColumnName))
                        added[column] = row[column.ColumnName];
                }
                added["ProductId"] = productId;
                table.Rows.Add(added);
            }
        }
    }
}
