/*
 * Works on one shop's .mdb database, reached through
 * ConnectionHelper.GetShopConnectionString(shopName), and on export files. Products are read into
 * ProductInfo through DataMapper or into DataTables through FillTable, written with SQL built from
 * the ProductColumns list, and deleted or downloaded with their SKU, attribute and image rows
 * inside one transaction. Export methods load each product with GetProductDetails, copy its main
 * image into imagePath and write a row to another .mdb or to a tab- or comma-separated file. Batch
 * updates and reference-data replacement build their SQL from fixed or checked names, and because
 * OLE DB binds by position, parameters are always added in placeholder order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Text;
using Lanvoza.Assistant.Common;

namespace Lanvoza.Assistant.DB
{
    /// <summary>
    /// 店铺数据库（shop/店铺名/Data.mdb）中的商品、基础资料，以及商品的导出
    /// </summary>
    public sealed class ShopProvider
    {
        /// <summary>
        /// Only static members; the private constructor prevents instances.
        /// </summary>
        private ShopProvider()
        {
        }

        /// <summary>
        /// Products 表中除 ProductId 外的列，即 DataMapper.PopulateProduct 读取的列
        /// </summary>
        private static readonly string[] ProductColumns = new string[] { "CategoryId", "TypeId", "BrandId", "SKU", "SupplierId", "ProductName", "ShortDescription", "Unit", "Weight", "Description", "Title", "Meta_Description", "Meta_Keywords", "ThumbnailsUrl", "InFocusImageUrl", "Recommended", "Hotsale", "Latest", "SpecialOffer", "CostPrice", "MarketPrice", "SalePrice", "Upselling", "Stock", "QuantityLimit", "MinQuantity", "AddedDate", "VistiCounts", "DisplaySequence", "DataFrom", "DataFromId" };

        private static readonly string InsertProductSql = string.Format("INSERT INTO Products ({0}) VALUES (@{1})", string.Join(", ", ProductColumns), string.Join(", @", ProductColumns));

        /// <summary>
        /// Whitelists for UpdatePrice and UpdateNewPrice, which write column names and the operator
        /// straight into the SQL text; any other value makes them return 0.
        /// </summary>
        private static readonly string[] PriceColumns = new string[] { "CostPrice", "MarketPrice", "SalePrice" };

        private static readonly string[] PriceOperators = new string[] { "+", "-", "*", "/" };

        #region 商品

        /// <summary>
        /// 读取导出的商品数据文件（Template.mdb 的副本）中的商品
        /// </summary>
        public static IList<ProductInfo> GetProducts(string connectionString)
        {
            // The connection string may point at any file with a Products table. A null reader is
            // tolerated: using accepts null and the loop adds nothing, returning an empty list.
            IList<ProductInfo> products = new List<ProductInfo>();

            using (OleDbDataReader reader = AccessHelps.ExecuteReader(connectionString, CommandType.Text, "SELECT * FROM Products ORDER BY ProductId"))
            {
                while (reader != null && reader.Read())
                {
                    products.Add(DataMapper.PopulateProduct(reader));
                }
            }

            return products;
        }

        /// <summary>
        /// An empty or null id list gives IN (NULL), which matches no row, so the table comes back
        /// empty.
        /// </summary>
        public static DataTable GetProducts(string shopName, IList<int> productIds)
        {
            List<OleDbParameter> parms = new List<OleDbParameter>();
            OleDbCommand oledbCommand = new OleDbCommand("SELECT * FROM Products WHERE ProductId IN (" + GetProductIdList(productIds, parms) + ") ORDER BY ProductId");
            oledbCommand.Parameters.AddRange(parms.ToArray());

            return FillTable(shopName, oledbCommand, "Products");
        }

        /// <summary>
        /// 商品列表：分类为空时取全部分类，商品名称和货号模糊匹配
        /// </summary>
        public static DataSet GetProducts(string shopName, ProductQuery query)
        {
            // Filters are appended in the same order as their parameters, which keeps positional
            // binding correct; WHERE 1 = 1 lets every filter start with AND.
            OleDbCommand oledbCommand = new OleDbCommand();
            oledbCommand.CommandType = CommandType.Text;

            StringBuilder sql = new StringBuilder("SELECT p.ProductId, p.SKU, p.ProductName, t.TypeName AS ProductTypeName, '一口价' AS AuctionTypeName, p.CategoryId, p.CostPrice, p.MarketPrice, p.SalePrice FROM Products p LEFT JOIN ProductTypes t ON p.TypeId = t.TypeId WHERE 1 = 1");
            if (query.CategoryId.HasValue)
            {
                sql.Append(" AND p.CategoryId = @CategoryId");
                oledbCommand.Parameters.Add("@CategoryId", OleDbType.Integer).Value = query.CategoryId.Value;
            }
            if (!string.IsNullOrEmpty(query.ProductName))
            {
                sql.Append(" AND p.ProductName LIKE @ProductName");
                // Both LIKE patterns are wrapped in % for a substring match; any % or _ typed by
                // the user acts as a wildcard too.
                oledbCommand.Parameters.Add("@ProductName", OleDbType.VarWChar, 255).Value = "%" + query.ProductName + "%";
            }
            if (!string.IsNullOrEmpty(query.SKU))
            {
                sql.Append(" AND p.SKU LIKE @SKU");
                oledbCommand.Parameters.Add("@SKU", OleDbType.VarWChar, 50).Value = "%" + query.SKU + "%";
            }
            if (query.BrandId.HasValue)
            {
                sql.Append(" AND p.BrandId = @BrandId");
                oledbCommand.Parameters.Add("@BrandId", OleDbType.Integer).Value = query.BrandId.Value;
            }
            sql.Append(" ORDER BY p.ProductId");
            oledbCommand.CommandText = sql.ToString();

            DataTable products = FillTable(shopName, oledbCommand, "Products");

            // 所属分类显示为从根分类起的完整路径
            DataTable categories = GetCategories(shopName);
            // The column is added after the fill and costs one extra query for the category table;
            // the cast below needs a non-null CategoryId in every listed row, or it throws
            // InvalidCastException.
            products.Columns.Add("FullCategoryName", typeof(string));
            foreach (DataRow product in products.Rows)
            {
                product["FullCategoryName"] = GetFullCategoryName(categories, (int)product["CategoryId"]);
            }

            DataSet ds = new DataSet();
            ds.Tables.Add(products);
            return ds;
        }

        /// <summary>
        /// Walks up ParentCategoryId links, putting each parent's name in front with " &gt; ".
        /// Example: Shirts (id 5, parent 1) under Clothes (id 1, parent NULL) gives "Clothes &gt;
        /// Shirts". An unknown id yields an empty string, and a parent missing from the table stops
        /// the walk with the path built so far.
        /// </summary>
        private static string GetFullCategoryName(DataTable categories, int categoryId)
        {
            string fullName = string.Empty;
            DataRow[] rows = categories.Select("CategoryId = " + categoryId);
            // Capping the steps at the number of categories ends the walk even if parent links
            // form a cycle.
            for (int i = 0; rows.Length > 0 && i < categories.Rows.Count; i++)
            {
                fullName = string.IsNullOrEmpty(fullName) ? (string)rows[0]["CategoryName"] : rows[0]["CategoryName"] + " > " + fullName;
                if (rows[0]["ParentCategoryId"] == DBNull.Value)
                {
                    break;
                }
                rows = categories.Select("CategoryId = " + rows[0]["ParentCategoryId"]);
            }
            return fullName;
        }

        /// <summary>
        /// Returns null when no row has that id.
        /// </summary>
        public static ProductInfo GetProductDetails(string shopName, int productId)
        {
            ProductInfo product = null;

            using (OleDbDataReader reader = AccessHelps.ExecuteReader(ConnectionHelper.GetShopConnectionString(shopName), CommandType.Text, "SELECT * FROM Products WHERE ProductId = @ProductId", new OleDbParameter("@ProductId", productId)))
            {
                if (reader != null && reader.Read())
                {
                    product = DataMapper.PopulateProduct(reader);
                }
            }

            return product;
        }

        public static IList<string> GetProductImages(string shopName, int productId)
        {
            return GetStrings(shopName, "SELECT ImageUrl FROM ProductImages WHERE ProductId = @ProductId", new OleDbParameter("@ProductId", productId));
        }

        /// <summary>
        /// 店铺中所有商品的货号
        /// </summary>
        public static IList<string> GetProductSKU(string shopName)
        {
            return GetStrings(shopName, "SELECT SKU FROM Products WHERE SKU IS NOT NULL");
        }

        /// <summary>
        /// Reads only the first column, which must be text; NULL values are skipped rather than
        /// added.
        /// </summary>
        private static IList<string> GetStrings(string shopName, string sql, params OleDbParameter[] parms)
        {
            IList<string> list = new List<string>();

            using (OleDbDataReader reader = AccessHelps.ExecuteReader(ConnectionHelper.GetShopConnectionString(shopName), CommandType.Text, sql, parms))
            {
                while (reader != null && reader.Read())
                {
                    if (reader[0] != DBNull.Value)
                    {
                        list.Add((string)reader[0]);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// True only when exactly one row was inserted.
        /// </summary>
        public static bool AddProduct(string shopName, ProductInfo product)
        {
            return AccessHelps.ExecuteNonQuery(ConnectionHelper.GetShopConnectionString(shopName), CommandType.Text, InsertProductSql, GetProductParameters(product)) == 1;
        }

        public static int UpdateProduct(ProductInfo product, string shopName)
        {
            StringBuilder sql = new StringBuilder("UPDATE Products SET ");
            for (int i = 0; i < ProductColumns.Length; i++)
            {
                sql.AppendFormat(i == 0 ? "{0} = @{0}" : ", {0} = @{0}", ProductColumns[i]);
            }
            sql.Append(" WHERE ProductId = @ProductId");

            List<OleDbParameter> parms = new List<OleDbParameter>(GetProductParameters(product));
            // @ProductId goes last because its placeholder sits in the WHERE clause after all SET
            // columns.
            parms.Add(new OleDbParameter("@ProductId", product.ProductId));

            return AccessHelps.ExecuteNonQuery(ConnectionHelper.GetShopConnectionString(shopName), CommandType.Text, sql.ToString(), parms.ToArray());
        }

        private static OleDbParameter[] GetProductParameters(ProductInfo product)
        {
            // Values pair with ProductColumns by index, so both lists must keep the same 31
            // entries in the same order. Null values, including empty nullable numbers, become
            // DBNull; only DataFromId falls back to an empty string, and DataFrom is stored as its
            // integer.
            object[] values = new object[] { product.CategoryId, product.TypeId, product.BrandId, product.SKU, product.SupplierId, product.ProductName, product.ShortDescription, product.Unit, product.Weight, product.Description, product.Title, product.Meta_Description, product.Meta_Keywords, product.ThumbnailsUrl, product.InFocusImageUrl, product.Recommended, product.Hotsale, product.Latest, product.SpecialOffer, product.CostPrice, product.MarketPrice, product.SalePrice, product.Upselling, product.Stock, product.QuantityLimit, product.MinQuantity, product.AddedDate, product.VistiCounts, product.DisplaySequence, (int)product.DataFrom, product.DataFromId ?? string.Empty };

            OleDbParameter[] parms = new OleDbParameter[ProductColumns.Length];
            for (int i = 0; i < ProductColumns.Length; i++)
            {
                parms[i] = new OleDbParameter("@" + ProductColumns[i], values[i] ?? DBNull.Value);
            }
            return parms;
        }

        /// <summary>
        /// 删除商品及其规格、属性和图片记录
        /// </summary>
        public static void DeleteProduct(string shopName, int productId)
        {
            using (OleDbConnection conn = new OleDbConnection(ConnectionHelper.GetShopConnectionString(shopName)))
            {
                conn.Open();
                OleDbTransaction trans = conn.BeginTransaction();
                OleDbCommand oledbCommand = new OleDbCommand();
                oledbCommand.Connection = conn;
                oledbCommand.Transaction = trans;
                oledbCommand.Parameters.Add("@ProductId", OleDbType.Integer).Value = productId;
                foreach (string table in new string[] { "ProductSKUs", "ProductAttributes", "ProductImages", "Products" })
                {
                    oledbCommand.CommandText = "DELETE FROM " + table + " WHERE ProductId = @ProductId";
                    oledbCommand.ExecuteNonQuery();
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// 保存从店铺下载的商品：来源为 DownLoad，DataFromId 为商品在店铺中的编号，连同其规格、属性和图片
        /// </summary>
        public static bool DownloaderProduct(DataRow product, DataTable skusTable, DataTable attributeTable, DataTable imageTable, string shopName)
        {
            // The product's id in the downloaded rows; it is stored as DataFromId and used to pick
            // this product's SKU, attribute and image rows from the other tables.
            int shopProductId = Convert.ToInt32(product["ProductId"]);

            using (OleDbConnection conn = new OleDbConnection(ConnectionHelper.GetShopConnectionString(shopName)))
            {
                conn.Open();
                OleDbTransaction trans = conn.BeginTransaction();
                try
                {
                    OleDbCommand oledbCommand = new OleDbCommand(InsertProductSql, conn);
                    oledbCommand.Transaction = trans;
                    // The row must contain every name in ProductColumns except DataFrom and
                    // DataFromId, which are replaced by DownLoad and the source id (1024 becomes
                    // "1024"). Parameters follow ProductColumns, matching InsertProductSql.
                    foreach (string column in ProductColumns)
                    {
                        if (column == "DataFrom")
                            oledbCommand.Parameters.AddWithValue("@DataFrom", (int)ProductFrom.DownLoad);
                        else if (column == "DataFromId")
                            oledbCommand.Parameters.AddWithValue("@DataFromId", shopProductId.ToString(CultureInfo.InvariantCulture));
                        else
                            oledbCommand.Parameters.AddWithValue("@" + column, product[column]);
                    }
                    oledbCommand.ExecuteNonQuery();

                    oledbCommand.Parameters.Clear();
                    // The largest ProductId, read on the same connection and transaction right
                    // after the insert, is taken as the new local id for the related rows.
                    oledbCommand.CommandText = "SELECT MAX(ProductId) FROM Products";
                    int productId = (int)oledbCommand.ExecuteScalar();

                    InsertProductRows(oledbCommand, skusTable, shopProductId, productId, "ProductSKUs", "SKU", "Stock", "SalePrice");
                    InsertProductRows(oledbCommand, attributeTable, shopProductId, productId, "ProductAttributes", "AttributeId", "ValueId");
                    InsertProductRows(oledbCommand, imageTable, shopProductId, productId, "ProductImages", "ImageUrl");

                    trans.Commit();
                    return true;
                }
                catch (DbException)
                {
                    // Only database errors roll back and return false; other exceptions, such as a
                    // column missing from the DataRow, propagate without Commit.
                    trans.Rollback();
                    return false;
                }
            }
        }

        private static void InsertProductRows(OleDbCommand oledbCommand, DataTable table, int shopProductId, int productId, string tableName, params string[] columns)
        {
            oledbCommand.CommandText = string.Format("INSERT INTO {0} (ProductId, {1}) VALUES (@ProductId, @{2})", tableName, string.Join(", ", columns), string.Join(", @", columns));
            foreach (DataRow row in table.Select("ProductId = " + shopProductId))
            {
                // The command is shared, so parameters are cleared per row and @ProductId is added
                // first to match its placeholder.
                oledbCommand.Parameters.Clear();
                oledbCommand.Parameters.AddWithValue("@ProductId", productId);
                foreach (string column in columns)
                {
                    oledbCommand.Parameters.AddWithValue("@" + column, row[column]);
                }
                oledbCommand.ExecuteNonQuery();
            }
        }

        #endregion

        #region 导出

        /// <summary>
        /// 将商品写入导出的数据文件（Template.mdb 的副本），商品图片复制到 imagePath，数据文件中记录复制后的图片路径
        /// </summary>
        public static void SaveToLanvozaMDB(string shopName, IList<int> exportProducts, string dataFileName, string imagePath)
        {
            // Ids that no longer exist are skipped. Each product goes in as a new row and so gets
            // a new ProductId in the export file; the insert's row count is not checked.
            string connectionString = ConnectionHelper.GetFileConnectionString(dataFileName);
            foreach (int productId in exportProducts)
            {
                ProductInfo product = GetProductDetails(shopName, productId);
                if (product == null)
                {
                    continue;
                }

                // The copy keeps the source file name, so products sharing an image file name end
                // up with one file in imagePath, the last copy winning.
                string image = CopyImage(product.InFocusImageUrl, imagePath, Path.GetFileName(product.InFocusImageUrl));
                // Both image columns get the absolute path of the copy, or an empty string when
                // the product has no existing image file; GetFullPath resolves a relative
                // imagePath against the current directory.
                product.InFocusImageUrl = product.ThumbnailsUrl = image == null ? string.Empty : Path.GetFullPath(image);
                AccessHelps.ExecuteNonQuery(connectionString, CommandType.Text, InsertProductSql, GetProductParameters(product));
            }
        }

        /// <summary>
        /// SaveToTaobaoCSV writes its 36 values by position against these 36 names, so a change
        /// here needs the same change there.
        /// </summary>
        private static readonly string[] TaobaoColumns = new string[] { "宝贝名称", "宝贝类目", "店铺类目", "新旧程度", "省", "城市", "出售方式", "宝贝价格", "加价幅度", "宝贝数量", "有效期", "运费承担", "平邮", "EMS", "快递", "付款方式", "支付宝", "发票", "保修", "自动重发", "放入仓库", "橱窗推荐", "开始时间", "心情故事", "宝贝描述", "宝贝图片", "宝贝属性", "团购价", "最小团购件数", "邮费模版ID", "会员打折", "修改时间", "上传状态", "图片状态", "返点比例", "新图片" };

        /// <summary>
        /// 淘宝格式：制表符分隔，首行为列名；宝贝图片以“名称:0:0:|;”记在新图片列，图片文件为 imagePath 下的“名称.tbi”
        /// </summary>
        public static void SaveToTaobaoCSV(TaobaoSettings settings, string shopName, IList<int> exportProducts, string dataFilename, string imagePath)
        {
            // An existing file is overwritten; header and rows share Encoding.Default.
            using (StreamWriter writer = new StreamWriter(dataFilename, false, Encoding.Default))
            {
                writer.WriteLine(string.Join("\t", TaobaoColumns));
                foreach (int productId in exportProducts)
                {
                    ProductInfo product = GetProductDetails(shopName, productId);
                    if (product == null)
                    {
                        continue;
                    }

                    // A fresh GUID in N form (32 hex digits) names the copied image, so image
                    // files from different products do not collide.
                    string imageName = Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture);
                    // The image cell is filled only when the copy succeeded.
                    string image = CopyImage(product.InFocusImageUrl, imagePath, imageName + ".tbi") == null ? string.Empty : imageName + ":0:0:|;";

                    // Only the name and description pass through CsvField; setting strings such as
                    // NewOld or Payment are written as they are, so they must hold no tabs or line
                    // breaks.
                    string[] fields = new string[] { CsvField(product.ProductName, '\t'), "0", string.Empty, settings.NewOld, string.Empty, string.Empty, settings.SaleType,
                        CsvNumber(product.SalePrice), CsvNumber(settings.AddMoney), CsvNumber(product.Stock), CsvNumber(settings.Day), settings.Freight,
                        CsvNumber(settings.PostMoney), CsvNumber(settings.EmsMoney), CsvNumber(settings.KuaidiMoney), settings.Payment, CsvBool(settings.SupportAlipay),
                        CsvBool(settings.Fapiao), CsvBool(settings.Baoxiu), CsvBool(settings.Chongfa), CsvBool(settings.Cangku), CsvBool(settings.Tuijian), string.Empty, string.Empty,
                        CsvField(product.Description, '\t'), string.Empty, string.Empty, CsvNumber(settings.GroupPrice), CsvNumber(settings.GroupQuantity), "0", CsvBool(settings.Dazhe),
                        string.Empty, string.Empty, string.Empty, string.Empty, image };
                    writer.WriteLine(string.Join("\t", fields));
                }
            }
        }

        /// <summary>
        /// The 31 values in SaveToPaipaiCSV match these names by position.
        /// </summary>
        private static readonly string[] PaipaiColumns = new string[] { "商品类目", "商品名称", "出售方式", "新旧程度", "有效期", "商品数量", "商品重量", "加价幅度", "运费承担", "付款方式", "商品价格", "平邮", "快递", "财付通", "发票", "保修", "自动重发", "立即上架", "橱窗推荐", "市场价", "商家编码", "计量单位", "省", "城市", "开始时间", "商品图片", "简单描述", "商品属性", "修改时间", "上传状态", "商品描述" };

        /// <summary>
        /// 拍拍格式：制表符分隔，首行为列名；商品图片和描述文件（GB2312）都写在 imagePath 下，数据文件中只记文件名
        /// </summary>
        public static void SaveToPaipaiCSV(PaipaiSettings settings, string shopName, IList<int> exportProducts, string dataFilename, string imagePath)
        {
            using (StreamWriter writer = new StreamWriter(dataFilename, false, Encoding.Default))
            {
                writer.WriteLine(string.Join("\t", PaipaiColumns));
                foreach (int productId in exportProducts)
                {
                    ProductInfo product = GetProductDetails(shopName, productId);
                    if (product == null)
                    {
                        continue;
                    }

                    // One GUID names both the .jpg image and the .htm description, tying the two
                    // files to the same product.
                    string fileName = Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture);
                    string image = CopyImage(product.InFocusImageUrl, imagePath, fileName + ".jpg") == null ? string.Empty : fileName + ".jpg";
                    string description = string.Empty;
                    // The description file is written only for a non-empty description; otherwise
                    // its cell stays empty.
                    if (!string.IsNullOrEmpty(product.Description))
                    {
                        description = fileName + ".htm";
                        File.WriteAllText(Path.Combine(imagePath, description), product.Description, Encoding.GetEncoding("gb2312"));
                    }

                    // A product without a weight exports 0; a null MarketPrice exports an empty
                    // cell, since Convert.ToString returns an empty string for null.
                    string[] fields = new string[] { "0", CsvField(product.ProductName, '\t'), settings.SaleType, settings.NewOld, CsvNumber(settings.Day), CsvNumber(product.Stock),
                        CsvNumber(product.Weight ?? 0), CsvNumber(settings.AddMoney), settings.Freight, settings.Payment, CsvNumber(product.SalePrice), CsvNumber(settings.PostMoney),
                        CsvNumber(settings.KuaidiMoney), CsvBool(settings.SupportTenpay), CsvBool(settings.Fapiao), CsvBool(settings.Baoxiu), CsvBool(settings.Chongfa),
                        CsvBool(settings.UpSelling), CsvBool(settings.Commend), CsvNumber(product.MarketPrice), CsvField(product.SKU, '\t'), CsvField(product.Unit, '\t'),
                        string.Empty, string.Empty, string.Empty, image, CsvField(product.ShortDescription, '\t'), string.Empty, string.Empty, string.Empty, description };
                    writer.WriteLine(string.Join("\t", fields));
                }
            }
        }

        /// <summary>
        /// Only the first 18 header names; SaveToEbayCSV pads the header to 89 columns.
        /// </summary>
        private static readonly string[] EbayColumns = new string[] { "商品名称", "有效期", "数量", "出售方式", "起拍价", "一口价", "商品描述", "新旧程度", "运费承担", "安付通", "平邮", "商品图片", "快递", "同城", "异地", "EMS", "退换货", "商家编码" };

        /// <summary>
        /// 易趣格式：逗号分隔，首行为列名；商品描述后还有 82 列，其第 5 列为图片文件的完整路径（后缀“|1;”），每条记录以“,,0,0,0,0,0”结束
        /// </summary>
        public static void SaveToEbayCSV(EbaySettings settings, string shopName, IList<int> exportProducts, string dataFilename, string imagePath)
        {
            using (StreamWriter writer = new StreamWriter(dataFilename, false, Encoding.Default))
            {
                string[] header = new string[89];
                for (int i = 0; i < header.Length; i++)
                {
                    // Columns past the named ones are numbered from 1: index 18 becomes 保留1 and
                    // index 88 becomes 保留71.
                    header[i] = i < EbayColumns.Length ? EbayColumns[i] : "保留" + (i - EbayColumns.Length + 1);
                }
                writer.WriteLine(string.Join(",", header));

                foreach (int productId in exportProducts)
                {
                    ProductInfo product = GetProductDetails(shopName, productId);
                    if (product == null)
                    {
                        continue;
                    }

                    string image = CopyImage(product.InFocusImageUrl, imagePath, Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture) + ".jpg");

                    string[] fields = new string[89];
                    // The description doubles inner quotes before being quoted, so 5"x becomes
                    // "5""x"; the image cell is the copy's full path followed by |1;, or empty
                    // without an image.
                    string[] values = new string[] { "\"" + product.ProductName + "\"", CsvNumber(settings.Day), CsvNumber(product.Stock), settings.SaleType,
                        CsvNumber(settings.StartMoney), CsvNumber(product.SalePrice), "\"" + (product.Description ?? string.Empty).Replace("\"", "\"\"") + "\"",
                        settings.NewOld, settings.Freight, CsvBool(settings.SupportAnfutong), CsvNumber(settings.PostMoney),
                        image == null ? string.Empty : Path.GetFullPath(image) + "|1;", CsvNumber(settings.FastMoney), CsvNumber(settings.TongchengMoney),
                        CsvNumber(settings.YidiMoney), CsvNumber(settings.EmsMoney), CsvBool(settings.Tuihuanhuo), product.SKU };
                    for (int i = 0; i < fields.Length; i++)
                    {
                        // The 18 values fill indexes 0 to 17, indexes 18 to 83 stay empty and 84
                        // to 88 hold 0, so every row has 89 cells ending in five zeros.
                        fields[i] = i < values.Length ? values[i] : (i > 83 ? "0" : string.Empty);
                    }
                    writer.WriteLine(string.Join(",", fields));
                }
            }
        }

        /// <summary>
        /// 把商品图片复制为 imagePath 下的 fileName，返回复制后的路径；商品没有图片时返回 null
        /// </summary>
        private static string CopyImage(string image, string imagePath, string fileName)
        {
            // The source must be an existing local file path and imagePath must exist, or
            // File.Copy throws; a file of the same name already in imagePath is overwritten.
            if (string.IsNullOrEmpty(image) || !File.Exists(image))
            {
                return null;
            }

            string destFileName = Path.Combine(imagePath, fileName);
            File.Copy(image, destFileName, true);
            return destFileName;
        }

        private static string CsvField(string value, char delimiter)
        {
            // Quotes only when the value holds the delimiter, a quote, CR or LF, doubling inner
            // quotes: say "hi" becomes "say ""hi""". Null comes back null, which string.Join
            // writes as an empty cell.
            if (value != null && (value.IndexOf(delimiter) >= 0 || value.IndexOf('"') >= 0 || value.IndexOf('\r') >= 0 || value.IndexOf('\n') >= 0))
            {
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }

        private static string CsvNumber(object value)
        {
            // Invariant culture keeps '.' as the decimal separator, so 12.5 is written as 12.5
            // under any system culture.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string CsvBool(bool value)
        {
            return value ? "1" : "0";
        }

        #endregion

        #region 上传

        public static Dictionary<int, DataTable> GetUploadProductImages(string shopName, IList<int> productIds)
        {
            return GetProductTables(shopName, productIds, "SELECT ProductId, ImageUrl FROM ProductImages WHERE ProductId = @ProductId", "ProductImages");
        }

        public static Dictionary<int, DataTable> GetUploadProductAttributes(string shopName, IList<int> productIds)
        {
            return GetProductTables(shopName, productIds, "SELECT ProductId, AttributeId, ValueId FROM ProductAttributes WHERE ProductId = @ProductId", "ProductAttributes");
        }

        public static Dictionary<int, DataTable> GetUploadProductSKUs(string shopName, IList<int> productIds)
        {
            return GetProductTables(shopName, productIds, "SELECT ProductId, SKU, Stock, SalePrice FROM ProductSKUs WHERE ProductId = @ProductId", "ProductSKUs");
        }

        /// <summary>
        /// Runs one query per id, each on its own connection through FillTable, and returns the
        /// tables keyed by id; an id listed twice keeps the later table, and an id without rows
        /// maps to an empty table.
        /// </summary>
        private static Dictionary<int, DataTable> GetProductTables(string shopName, IList<int> productIds, string sql, string tableName)
        {
            Dictionary<int, DataTable> tables = new Dictionary<int, DataTable>();
            foreach (int productId in productIds)
            {
                OleDbCommand oledbCommand = new OleDbCommand(sql);
                oledbCommand.Parameters.Add("@ProductId", OleDbType.Integer).Value = productId;
                tables[productId] = FillTable(shopName, oledbCommand, tableName);
            }
            return tables;
        }

        #endregion

        #region 批量修改

        public static int UpdateStock(IList<int> productIds, int? newData, decimal data, ComputerType computerType, string shopName)
        {
            return UpdateNumber(productIds, "Stock", newData, data, computerType, shopName);
        }

        public static int UpdateWeight(IList<int> productIds, int? newData, decimal data, ComputerType computerType, string shopName)
        {
            return UpdateNumber(productIds, "Weight", newData, data, computerType, shopName);
        }

        /// <summary>
        /// NewData 时设为新值（可为空），否则按加减乘除计算后取整
        /// </summary>
        private static int UpdateNumber(IList<int> productIds, string column, int? newData, decimal data, ComputerType computerType, string shopName)
        {
            // NewData assigns newData directly, and a null newData sets the column to NULL; data
            // and the operator are ignored.
            if (computerType == ComputerType.NewData)
            {
                return UpdateProducts(shopName, productIds, column + " = @NewData", null, new OleDbParameter("@NewData", (object)newData ?? DBNull.Value));
            }

            string op = GetOperator(computerType);
            // An unknown operator or a division by zero returns 0 without touching the database.
            if (op == null || (op == "/" && data == 0))
            {
                return 0;
            }
            // Example: Stock 10 with Times and 1.26 gives Round(12.6) = 13. A NULL column stays
            // NULL.
            return UpdateProducts(shopName, productIds, string.Format("{0} = Round({0} {1} @Data)", column, op), null, new OleDbParameter("@Data", data));
        }

        /// <summary>
        /// Maps the four arithmetic ComputerType values to SQL operators; every other value,
        /// NewData included, gives null.
        /// </summary>
        private static string GetOperator(ComputerType computerType)
        {
            switch (computerType)
            {
                case ComputerType.Plus:
                    return "+";
                case ComputerType.Minus:
                    return "-";
                case ComputerType.Times:
                    return "*";
                case ComputerType.Division:
                    return "/";
                default:
                    return null;
            }
        }

        /// <summary>
        /// 将价格 updatePriceType 设为价格 priceType 加减乘除 data（两者均为 CostPrice、MarketPrice、SalePrice 之一），保留两位小数
        /// </summary>
        public static int UpdatePrice(IList<int> productIds, string updatePriceType, string priceType, string computerType, decimal data, string shopName)
        {
            // Column names and the operator are spliced into the SQL text, so each must be one of
            // the whitelisted values or nothing changes.
            if (Array.IndexOf(PriceColumns, updatePriceType) < 0 || Array.IndexOf(PriceColumns, priceType) < 0 || Array.IndexOf(PriceOperators, computerType) < 0)
            {
                return 0;
            }
            if (computerType == "/" && data == 0)
            {
                return 0;
            }
            // Example: SalePrice from CostPrice * 1.2 turns a cost of 9.99 into 11.99 after
            // rounding 11.988; rows whose source price is NULL are left out and not counted.
            return UpdateProducts(shopName, productIds, string.Format("{0} = Round({1} {2} @Data, 2)", updatePriceType, priceType, computerType), priceType + " IS NOT NULL", new OleDbParameter("@Data", data));
        }

        public static int UpdateNewPrice(IList<int> productIds, string updatePriceType, decimal newData, string shopName)
        {
            // Same whitelist check as UpdatePrice, since the column name goes into the SQL text.
            if (Array.IndexOf(PriceColumns, updatePriceType) < 0)
            {
                return 0;
            }
            return UpdateProducts(shopName, productIds, updatePriceType + " = @NewData", null, new OleDbParameter("@NewData", newData));
        }

        public static int UpdateCategory(IList<int> productIds, int categoryId, string shopName)
        {
            return UpdateProducts(shopName, productIds, "CategoryId = @CategoryId", null, new OleDbParameter("@CategoryId", categoryId));
        }

        public static int UpdateUpselling(IList<int> productIds, bool isUpselling, string shopName)
        {
            return UpdateProducts(shopName, productIds, "Upselling = @Upselling", null, new OleDbParameter("@Upselling", isUpselling));
        }

        public static int UpdateLatest(IList<int> productIds, bool isLatest, string shopName)
        {
            return UpdateProducts(shopName, productIds, "Latest = @Latest", null, new OleDbParameter("@Latest", isLatest));
        }

        public static int UpdateHotsale(IList<int> productIds, bool isHotsale, string shopName)
        {
            return UpdateProducts(shopName, productIds, "Hotsale = @Hotsale", null, new OleDbParameter("@Hotsale", isHotsale));
        }

        public static int UpdateRecommended(IList<int> productIds, bool isRecommended, string shopName)
        {
            return UpdateProducts(shopName, productIds, "Recommended = @Recommended", null, new OleDbParameter("@Recommended", isRecommended));
        }

        public static int UpdateSpecialOffer(IList<int> productIds, bool isSpecialOffer, string shopName)
        {
            return UpdateProducts(shopName, productIds, "SpecialOffer = @SpecialOffer", null, new OleDbParameter("@SpecialOffer", isSpecialOffer));
        }

        /// <summary>
        /// 修改选中的商品，返回修改的行数
        /// </summary>
        private static int UpdateProducts(string shopName, IList<int> productIds, string set, string condition, params OleDbParameter[] setParms)
        {
            // setParms come first because the SET clause precedes the id list; condition is
            // appended as plain text and every caller passes one without parameters, so positions
            // stay aligned.
            List<OleDbParameter> parms = new List<OleDbParameter>(setParms);
            // Example: UPDATE Products SET Latest = @Latest WHERE ProductId IN (@ProductId0,
            // @ProductId1). An empty id list gives IN (NULL) and 0 rows.
            string sql = "UPDATE Products SET " + set + " WHERE ProductId IN (" + GetProductIdList(productIds, parms) + ")";
            if (condition != null)
            {
                sql += " AND " + condition;
            }

            return AccessHelps.ExecuteNonQuery(ConnectionHelper.GetShopConnectionString(shopName), CommandType.Text, sql, parms.ToArray());
        }

        /// <summary>
        /// 返回 "@ProductId0, @ProductId1, ..." 并加入对应的参数；没有商品时为 NULL
        /// </summary>
        private static string GetProductIdList(IList<int> productIds, List<OleDbParameter> parms)
        {
            // Example: ids 7 and 9 give "@ProductId0, @ProductId1" and append parameters holding 7
            // and 9; a null or empty list adds no parameter.
            if (productIds == null || productIds.Count == 0)
            {
                return "NULL";
            }

            StringBuilder list = new StringBuilder();
            for (int i = 0; i < productIds.Count; i++)
            {
                if (i > 0)
                {
                    list.Append(", ");
                }
                list.Append("@ProductId").Append(i);
                parms.Add(new OleDbParameter("@ProductId" + i, productIds[i]));
            }
            return list.ToString();
        }

        #endregion

        #region 基础资料

        public static DataTable GetSuppliers(string shopName)
        {
            return FillTable(shopName, new OleDbCommand("SELECT SupplierId, SupplierName FROM Suppliers ORDER BY SupplierId"), "Suppliers");
        }

        public static DataTable GetBrandCategories(string shopName)
        {
            return FillTable(shopName, new OleDbCommand("SELECT BrandId, BrandName FROM BrandCategories ORDER BY BrandId"), "BrandCategories");
        }

        public static DataTable GetProductTypes(string shopName)
        {
            return FillTable(shopName, new OleDbCommand("SELECT TypeId, TypeName FROM ProductTypes ORDER BY TypeId"), "ProductTypes");
        }

        public static DataTable GetCategories(string shopName)
        {
            // Ordered by Depth, then DisplaySequence.
            return FillTable(shopName, new OleDbCommand("SELECT CategoryId, CategoryName, ParentCategoryId, Depth, DisplaySequence FROM Categories ORDER BY Depth, DisplaySequence"), "Categories");
        }

        /// <summary>
        /// Each of these updates replaces the whole local table with the DataSet table of the same
        /// name, which must be present.
        /// </summary>
        public static void UpdateSuppliers(DataSet supplierSet, string shopName)
        {
            ReplaceRows(shopName, supplierSet.Tables["Suppliers"], "Suppliers", "SupplierId", "SupplierName");
        }

        public static void UpdateProductTypes(DataSet typeSet, string shopName)
        {
            ReplaceRows(shopName, typeSet.Tables["ProductTypes"], "ProductTypes", "TypeId", "TypeName");
        }

        public static void UpdateBrandCategories(DataSet brandCategorySet, string shopName)
        {
            ReplaceRows(shopName, brandCategorySet.Tables["BrandCategories"], "BrandCategories", "BrandId", "BrandName");
        }

        public static void UpdateCategories(DataSet categorySet, string shopName)
        {
            ReplaceRows(shopName, categorySet.Tables["Categories"], "Categories", "CategoryId", "CategoryName", "ParentCategoryId", "Depth", "DisplaySequence");
        }

        public static void UpdateAttributes(DataSet attributeSet, string shopName)
        {
            // Attributes and their values are replaced in two separate transactions, Attributes
            // first; a failure in the second leaves the first already committed.
            ReplaceRows(shopName, attributeSet.Tables["Attributes"], "Attributes", "AttributeId", "AttributeName", "TypeId", "DisplaySequence");
            ReplaceRows(shopName, attributeSet.Tables["AttributeValues"], "AttributeValues", "ValueId", "AttributeId", "ValueStr", "DisplaySequence");
        }

        /// <summary>
        /// 用店铺服务返回的数据替换一张基础资料表的全部记录
        /// </summary>
        private static void ReplaceRows(string shopName, DataTable source, string tableName, params string[] columns)
        {
            // Deletes every row of tableName and inserts each source row in one transaction; if
            // any insert throws, Commit is not reached. Each source row must have every listed
            // column, and table and column names go into the SQL as text, so only fixed names are
            // passed in.
            using (OleDbConnection conn = new OleDbConnection(ConnectionHelper.GetShopConnectionString(shopName)))
            {
                conn.Open();
                OleDbTransaction trans = conn.BeginTransaction();
                OleDbCommand oledbCommand = new OleDbCommand("DELETE FROM " + tableName, conn);
                oledbCommand.Transaction = trans;
                oledbCommand.ExecuteNonQuery();

                oledbCommand.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES (@{2})", tableName, string.Join(", ", columns), string.Join(", @", columns));
                foreach (DataRow row in source.Rows)
                {
                    // The command is reused, so parameters are cleared and re-added in column
                    // order for each row.
                    oledbCommand.Parameters.Clear();
                    foreach (string column in columns)
                    {
                        oledbCommand.Parameters.AddWithValue("@" + column, row[column]);
                    }
                    oledbCommand.ExecuteNonQuery();
                }
                trans.Commit();
            }
        }

        #endregion

        /// <summary>
        /// Gives the command a new connection to the shop database; Fill opens the closed
        /// connection and closes it again, and the using disposes it. The returned table carries
        /// tableName.
        /// </summary>
        private static DataTable FillTable(string shopName, OleDbCommand oledbCommand, string tableName)
        {
            DataTable table = new DataTable(tableName);
            using (OleDbConnection conn = new OleDbConnection(ConnectionHelper.GetShopConnectionString(shopName)))
            {
                oledbCommand.Connection = conn;
                new OleDbDataAdapter(oledbCommand).Fill(table);
            }
            return table;
        }
    }
}
