/*
 * Static helpers between callers and ShopProvider that manage one named shop's product catalogue.
 * They export selected products to an MDB or a marketplace CSV, add and update products, and copy
 * each main image into shop/<shopName>/images/ under the application base. They also run bulk
 * field updates, return lookup tables with a leading placeholder row, build an indented category
 * list, and download and upload images. Most methods pass the shop name to ShopProvider unchanged.
 * The export methods first clear and recreate the output files and folders and write an
 * instruction note, then let the provider fill them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Lanvoza.Assistant.Agent;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.DB;

namespace Lanvoza.Assistant.Logic
{
    public sealed class ShopHelper
    {
        private ShopHelper()
        { }

        /// <summary>
        /// Reads products from an external data file through a connection string built for that
        /// file, not from a shop database.
        /// </summary>
        public static IList<ProductInfo> GetFileProducts(string fileName)
        {
            return ShopProvider.GetProducts(ConnectionHelper.GetFileConnectionString(fileName));
        }

        /// <summary>
        /// The export runs in this order: load the selected rows, stop if there are none, clear
        /// earlier output, copy the blank template database into dataFileName, write the
        /// instruction note, then let the provider fill the database and the image folder. The
        /// early return leaves any earlier export files untouched.
        /// </summary>
        public static void SaveToLanvozaMDB(string shopName, IList<int> exportProducts, string exportPath,
            string dataFileName, string imagePath, string descriptionFilename)
        {
            DataTable exportData = ShopProvider.GetProducts(shopName, exportProducts);

            if (exportData == null || exportData.Rows.Count == 0)
                return;

            if (Directory.Exists(dataFileName))
                Directory.Delete(dataFileName);

            // The recursive delete removes images left by an earlier export, so only the current
            // selection's files remain.
            if (Directory.Exists(imagePath))
                Directory.Delete(imagePath, true);

            if (File.Exists(descriptionFilename))
                File.Delete(descriptionFilename);

            // The folder was just deleted if it existed, so this check always recreates it before
            // the provider writes images into it.
            if (!Directory.Exists(imagePath))
                Directory.CreateDirectory(imagePath);

            // The template path is relative to the application base directory. Overwrite is true,
            // so a leftover database at dataFileName is replaced.
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "template/Template.mdb", dataFileName, true);

            // FileMode.OpenOrCreate does not truncate an existing file. That is why the old note
            // is deleted beforehand; otherwise a longer earlier note would leave trailing text.
            // Encoding.Default writes in the system code page.
            using (StreamWriter writer = new StreamWriter(new FileStream(descriptionFilename, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None), Encoding.Default))
            {
                // The note tells the user to copy the images folder into exportPath so that image
                // paths resolve on import.
                writer.WriteLine("导入时请将images文件夹拷贝到 {0} 目录下，以确保图片路径正确无误！", exportPath);

                writer.Flush();
            }

            // This call comes last so it writes into the fresh database copy and the empty image
            // folder.
            ShopProvider.SaveToLanvozaMDB(shopName, exportProducts, dataFileName, imagePath);
        }

        /// <summary>
        /// Follows the same sequence as the MDB export. Here, though, the provider writes the CSV
        /// from scratch using the Taobao settings, so the old CSV is deleted instead of a template
        /// being copied.
        /// </summary>
        public static void SaveToTaobaoCSV(TaobaoSettings settings, string shopName, IList<int> exportProducts, string exportPath,
            string dataFilename, string imagePath, string descriptionFilename)
        {
            DataTable exportData = ShopProvider.GetProducts(shopName, exportProducts);

            if (exportData == null || exportData.Rows.Count == 0)
                return;

            if (Directory.Exists(imagePath))
                Directory.Delete(imagePath, true);

            if (File.Exists(dataFilename))
                File.Delete(dataFilename);

            if (File.Exists(descriptionFilename))
                File.Delete(descriptionFilename);

            Directory.CreateDirectory(imagePath);

            using (StreamWriter writer = new StreamWriter(new FileStream(descriptionFilename, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None), Encoding.Default))
            {
                // This note also asks for the CSV to sit in exportPath next to the images folder,
                // and advises against exporting to the desktop.
                writer.WriteLine("导入时请将images文件夹和CSV文件拷贝到 {0} 目录下，以确保图片路径正确无误！最好不要导在桌面,以免在复制给别人时因路径同而导致图片导不进去", exportPath);

                writer.Flush();
            }

            ShopProvider.SaveToTaobaoCSV(settings, shopName, exportProducts, dataFilename, imagePath);
        }

        /// <summary>
        /// Uses the same cleanup and note as the Taobao export; only the settings type and the
        /// provider call differ.
        /// </summary>
        public static void SaveToPaipaiCSV(PaipaiSettings settings, string shopName, IList<int> exportProducts, string exportPath,
            string dataFilename, string imagePath, string descriptionFilename)
        {
            DataTable exportData = ShopProvider.GetProducts(shopName, exportProducts);

            if (exportData == null || exportData.Rows.Count == 0)
                return;

            if (Directory.Exists(imagePath))
                Directory.Delete(imagePath, true);

            if (File.Exists(dataFilename))
                File.Delete(dataFilename);

            if (File.Exists(descriptionFilename))
                File.Delete(descriptionFilename);

            Directory.CreateDirectory(imagePath);

            using (StreamWriter writer = new StreamWriter(new FileStream(descriptionFilename, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None), Encoding.Default))
            {
                writer.WriteLine("导入时请将images文件夹拷贝到 {0} 目录下，以确保图片路径正确无误！", exportPath);

                writer.Flush();
            }

            ShopProvider.SaveToPaipaiCSV(settings, shopName, exportProducts, dataFilename, imagePath);
        }

        /// <summary>
        /// Uses the same cleanup and note flow again, this time for the eBay CSV format.
        /// </summary>
        public static void SaveToEbayCSV(EbaySettings settings, string shopName, IList<int> exportProducts, string exportPath,
            string dataFilename, string imagePath, string descriptionFilename)
        {
            DataTable exportData = ShopProvider.GetProducts(shopName, exportProducts);

            if (exportData == null || exportData.Rows.Count == 0)
                return;

            if (Directory.Exists(imagePath))
                Directory.Delete(imagePath, true);

            if (File.Exists(dataFilename))
                File.Delete(dataFilename);

            if (File.Exists(descriptionFilename))
                File.Delete(descriptionFilename);

            Directory.CreateDirectory(imagePath);

            using (StreamWriter writer = new StreamWriter(new FileStream(descriptionFilename, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None), Encoding.Default))
            {
                writer.WriteLine("导入时请将images文件夹拷贝到 {0} 目录下，以确保图片路径正确无误！", exportPath);

                writer.Flush();
            }

            ShopProvider.SaveToEbayCSV(settings, shopName, exportProducts, dataFilename, imagePath);
        }

        /// <summary>
        /// Upload data comes from the same row query that the exports use.
        /// </summary>
        public static DataTable GetUploadProducts(string shopName, IList<int> uploadProducts)
        {
            return ShopProvider.GetProducts(shopName, uploadProducts);
        }

        /// <summary>
        /// The image, attribute and SKU lookups each return a dictionary of per-product DataTables
        /// built by the provider.
        /// </summary>
        public static Dictionary<int, DataTable> GetUploadProductImages(string shopName, IList<int> uploadProducts)
        {
            return ShopProvider.GetUploadProductImages(shopName, uploadProducts);
        }

        public static Dictionary<int, DataTable> GetUploadProductAttributes(string shopName, IList<int> uploadProducts)
        {
            return ShopProvider.GetUploadProductAttributes(shopName, uploadProducts);
        }

        public static Dictionary<int, DataTable> GetUploadProductSKUs(string shopName, IList<int> uploadProducts)
        {
            return ShopProvider.GetUploadProductSKUs(shopName, uploadProducts);
        }

        /// <summary>
        /// Used when InFocusImageUrl ends in ';'. Only the part before the first ';' is kept, the
        /// ':0:0:|' and ':0:0:' markers become '.tbi', and imagePath is put in front. For example,
        /// 'abc:0:0:|;' becomes imagePath + 'abc.tbi'.
        /// </summary>
        public static bool AddProduct(string shopName, string imagePath, ProductInfo product)
        {
            if (!string.IsNullOrEmpty(product.InFocusImageUrl) && product.InFocusImageUrl.EndsWith(";"))
            {
                string filepath = product.InFocusImageUrl.Substring(0, product.InFocusImageUrl.IndexOf(";"));
                product.InFocusImageUrl = imagePath + filepath.Replace(":0:0:|", ":0:0:").Replace(":0:0:", ".tbi");
            }

            // When the resolved file exists, it is copied into the shop's images folder. Otherwise
            // both image URLs are cleared, so the stored record carries no image path.
            if (!string.IsNullOrEmpty(product.InFocusImageUrl) && File.Exists(product.InFocusImageUrl))
            {
                FileInfo file = new FileInfo(product.InFocusImageUrl);
                string filename = file.Name.ToLower();

                // Only the copy's name changes from .tbi to .jpg; the source file keeps its own
                // name.
                if (filename.EndsWith(".tbi"))
                    filename = filename.Replace(".tbi", ".jpg");
                // EndsWith("") is true for every string, so the name is always turned into a full
                // path under shop/<shopName>/images/ in the application base.
                if (filename.EndsWith(""))
                    filename = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "shop/" + shopName + "/images/" + filename;

                // Overwrite is true, so an image with the same name already in the shop folder is
                // replaced.
                File.Copy(product.InFocusImageUrl, filename, true);

                // The thumbnail is given the same path as the main image.
                product.InFocusImageUrl = product.ThumbnailsUrl = filename;
            }
            else
                product.InFocusImageUrl = product.ThumbnailsUrl = string.Empty;

            return ShopProvider.AddProduct(shopName, product);
        }

        /// <summary>
        /// InFocusImageUrl is treated as a name relative to imgPath and joined to it with '/'. The
        /// copy gets a fresh GUID name in 'N' format (32 hex digits, no dashes) plus '.jpg', so
        /// each add writes a new file instead of replacing another product's image.
        /// </summary>
        public static bool AddPPProduct(string shopName, string imgPath, ProductInfo product)
        {
            string inFocusImageUrl = string.Format("{0}/{1}", imgPath, product.InFocusImageUrl);
            if (!string.IsNullOrEmpty(product.InFocusImageUrl) && File.Exists(inFocusImageUrl))
            {
                FileInfo file = new FileInfo(inFocusImageUrl);

                string imageName = Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture) + ".jpg";
                string destFilename = "";
                // EndsWith("") is always true, so the destination is always built under the shop's
                // images folder.
                if (file.Name.ToLower().EndsWith(""))
                    destFilename = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "shop/" + shopName + "/images/" + imageName;

                File.Copy(inFocusImageUrl, destFilename, true);

                product.InFocusImageUrl = product.ThumbnailsUrl = destFilename;
            }
            else
                product.InFocusImageUrl = product.ThumbnailsUrl = string.Empty;

            return ShopProvider.AddProduct(shopName, product);
        }

        /// <summary>
        /// Works like AddPPProduct, except InFocusImageUrl is already the full path to the source
        /// image.
        /// </summary>
        public static bool AddProduct(string shopName, ProductInfo product)
        {
            if (!string.IsNullOrEmpty(product.InFocusImageUrl) && File.Exists(product.InFocusImageUrl))
            {
                FileInfo file = new FileInfo(product.InFocusImageUrl);

                string imageName = Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture) + ".jpg";
                string destFilename = "";
                if (file.Name.ToLower().EndsWith(""))
                    destFilename = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "shop/" + shopName + "/images/" + imageName;

                File.Copy(product.InFocusImageUrl, destFilename, true);

                product.InFocusImageUrl = product.ThumbnailsUrl = destFilename;
            }
            else
                product.InFocusImageUrl = product.ThumbnailsUrl = string.Empty;

            return ShopProvider.AddProduct(shopName, product);
        }

        /// <summary>
        /// imagePath is the newly chosen image file. If it exists and differs from the stored path
        /// under a case-sensitive compare, it is copied over the product's current image file. If
        /// the product has no image yet, it is copied to a new GUID-named file in the shop's images
        /// folder instead. If imagePath is empty or missing, the stored image path is cleared.
        /// ThumbnailsUrl is left unchanged.
        /// </summary>
        public static int UpdateProduct(ProductInfo product, string imagePath, string shopName)
        {
            if (!string.IsNullOrEmpty(imagePath) && File.Exists(imagePath))
            {
                if (string.Compare(imagePath, product.InFocusImageUrl) != 0)
                {
                    if (string.IsNullOrEmpty(product.InFocusImageUrl))
                    {
                        FileInfo file = new FileInfo(imagePath);

                        string imageName = Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture) + ".jpg";
                        string destFilename = "";
                        if (file.Name.ToLower().EndsWith(""))
                            destFilename = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "shop/" + shopName + "/images/" + imageName;

                        product.InFocusImageUrl = destFilename;
                    }

                    // Copying onto the existing path keeps the file name the record already points
                    // to, so only the file's contents change.
                    File.Copy(imagePath, product.InFocusImageUrl, true);
                }
            }
            else
                product.InFocusImageUrl = string.Empty;

            return ShopProvider.UpdateProduct(product, shopName);
        }

        /// <summary>
        /// Removes only the database record; image files stay on disk.
        /// </summary>
        public static void DeleteProduct(string shopName, int productId)
        {
            DeleteProduct(shopName, productId, false);
        }

        public static ProductInfo GetProduct(int productId, string shopName)
        {
            ProductInfo product = ShopProvider.GetProductDetails(shopName, productId);
            return product;
        }

        /// <summary>
        /// Deletes the main and thumbnail files, then each path the provider lists as an extra
        /// product image. Any exception is swallowed, so a failure part way through leaves the
        /// remaining files in place and the method still returns normally.
        /// </summary>
        public static void DeleteProductImages(string shopName, int productId)
        {
            ProductInfo product = ShopProvider.GetProductDetails(shopName, productId);

            try
            {
                if (product != null)
                {
                    if (!string.IsNullOrEmpty(product.InFocusImageUrl) && File.Exists(product.InFocusImageUrl))
                        File.Delete(product.InFocusImageUrl);
                    if (!string.IsNullOrEmpty(product.ThumbnailsUrl) && File.Exists(product.ThumbnailsUrl))
                        File.Delete(product.ThumbnailsUrl);
                }

                IList<string> productImages = ShopProvider.GetProductImages(shopName, productId);
                if (productImages != null && productImages.Count > 0)
                {
                    foreach (string image in productImages)
                    {
                        if (File.Exists(image))
                            File.Delete(image);
                    }
                }
                productImages.Clear();
            }
            catch
            { }
        }

        /// <summary>
        /// Images are removed before the record because their paths are read from the record and
        /// could not be found after it is deleted.
        /// </summary>
        public static void DeleteProduct(string shopName, int productId, bool deleteImages)
        {
            if (deleteImages)
                DeleteProductImages(shopName, productId);

            ShopProvider.DeleteProduct(shopName, productId);
        }

        public static bool DownloaderProduct(DataRow product, DataTable skusTable, DataTable attributeTable, DataTable imageTable, string shopName)
        {
            return ShopProvider.DownloaderProduct(product, skusTable, attributeTable, imageTable, shopName);
        }

        public static DataSet GetProducts(string shopName, ProductQuery query)
        {
            return ShopProvider.GetProducts(shopName, query);
        }

        public static IList<string> GetProductSKU(string shopName)
        {
            return ShopProvider.GetProductSKU(shopName);
        }

        /// <summary>
        /// The bulk updates pass straight to the provider and return its int result. newData, data
        /// and computerType are interpreted inside the provider.
        /// </summary>
        public static int UpdateStocks(IList<int> productIds, int? newData, decimal data, ComputerType computerType, string shopName)
        {
            return ShopProvider.UpdateStock(productIds, newData, data, computerType, shopName);
        }

        public static int UpdatePrice(IList<int> productIds, string updatePriceType, string priceType, string computerType, decimal data, string shopName)
        {
            return ShopProvider.UpdatePrice(productIds, updatePriceType, priceType, computerType, data, shopName);
        }
		public static int UpdateNewPrice(IList<int> productIds, string updatePriceType, decimal newData, string shopName)
		{
			return ShopProvider.UpdateNewPrice(productIds, updatePriceType, newData,  shopName);
		}

        public static int UpdateWeight(IList<int> productIds, int? newData, decimal data, ComputerType computerType, string shopName)
        {
            return ShopProvider.UpdateWeight(productIds, newData, data, computerType, shopName);
        }

        public static int UpdateCategory(IList<int> productIds, int categoryId, string shopName)
        {
            return ShopProvider.UpdateCategory(productIds, categoryId, shopName);
        }

        /// <summary>
        /// Each flag setter writes one boolean for every listed product through the provider.
        /// </summary>
        public static int UpdateUpselling(IList<int> productIds, bool isUpselling, string shopName)
        {
            return ShopProvider.UpdateUpselling(productIds, isUpselling, shopName);
        }
        public static int UpdateLatest(IList<int> productIds, bool isLatest, string shopName)
        {
            return ShopProvider.UpdateLatest(productIds, isLatest, shopName);
        }
        public static int UpdateHotsale(IList<int> productIds, bool isHotsale, string shopName)
        {
            return ShopProvider.UpdateHotsale(productIds, isHotsale, shopName);
        }
        public static int UpdateRecommended(IList<int> productIds, bool isRecommended, string shopName)
        {
            return ShopProvider.UpdateRecommended(productIds, isRecommended, shopName);
        }
        public static int UpdateSpecialOffer(IList<int> productIds, bool isSpecialOffer, string shopName)
        {
            return ShopProvider.UpdateSpecialOffer(productIds, isSpecialOffer, shopName);
        }

        /// <summary>
        /// Inserts a placeholder row at index 0, with 0 in the first column and '无' ('none') in the
        /// second, so a bound list offers a no-supplier choice first. The table's first two columns
        /// must therefore accept an id and a name.
        /// </summary>
        public static DataTable GetSuppliers(string shopName)
        {
            DataTable suppliers = ShopProvider.GetSuppliers(shopName);

            DataRow supplier = suppliers.NewRow();
            supplier[0] = 0;
            supplier[1] = "无";

            suppliers.Rows.InsertAt(supplier, 0);

            return suppliers;
        }

        /// <summary>
        /// Adds the same id-0 '无' placeholder row as GetSuppliers.
        /// </summary>
        public static DataTable GetBrandCategories(string shopName)
        {
            DataTable brandCategories = ShopProvider.GetBrandCategories(shopName);

            DataRow brandCategory = brandCategories.NewRow();
            brandCategory[0] = 0;
            brandCategory[1] = "无";

            brandCategories.Rows.InsertAt(brandCategory, 0);

            return brandCategories;
        }

        /// <summary>
        /// Adds the same id-0 '无' placeholder row as GetSuppliers.
        /// </summary>
        public static DataTable GetProductTypes(string shopName)
        {
            DataTable types = ShopProvider.GetProductTypes(shopName);

            DataRow type = types.NewRow();
            type[0] = 0;
            type[1] = "无";

            types.Rows.InsertAt(type, 0);

            return types;
        }
        public static DataTable GetCategories(string shopName)
        {
            return ShopProvider.GetCategories(shopName);
        }

        /// <summary>
        /// Works depth-first. It appends each child of parentCategoryId in DisplaySequence order,
        /// then that child's own children with four more spaces of indent, so a tree A &gt; B &gt;
        /// C yields 'A', '    B', '        C'. The parent id is concatenated into the Select filter
        /// text.
        /// </summary>
        private static void AddChildCategories(IList<CategoryInfo> dataSource, DataTable categories, int parentCategoryId, string indent)
        {
            DataRow[] childCategories = categories.Select("ParentCategoryId = " + parentCategoryId, "DisplaySequence ASC");
            if (childCategories == null || childCategories.Length == 0)
                return;

            foreach (DataRow childCategory in childCategories)
            {
                dataSource.Add(new CategoryInfo(Convert.ToInt32(childCategory["CategoryId"]), indent + (string)childCategory["CategoryName"]));

                AddChildCategories(dataSource, categories, Convert.ToInt32(childCategory["CategoryId"]), indent + "    ");
            }
        }

        /// <summary>
        /// Builds a flat, indented list for a drop-down. The first entry has id 0 and the label
        /// allCategoryName, followed by each root category (Depth = 1) in DisplaySequence order,
        /// each with its descendants. A category that cannot be reached from a root does not
        /// appear.
        /// </summary>
        public static IList<CategoryInfo> GetCategoryDatasource(string shopName, string allCategoryName)
        {
            IList<CategoryInfo> dataSource = new List<CategoryInfo>();

            dataSource.Add(new CategoryInfo(0, allCategoryName));

            DataTable categories = GetCategories(shopName);
            DataRow[] rootCategories = categories.Select("Depth = 1", "DisplaySequence ASC");
            foreach (DataRow category in rootCategories)
            {
                dataSource.Add(new CategoryInfo(Convert.ToInt32(category["CategoryId"]), (string)category["CategoryName"]));

                AddChildCategories(dataSource, categories, Convert.ToInt32(category["CategoryId"]), "    ");
            }

            return dataSource;
        }

        public static void UpdateSuppliers(DataSet supplierSet, string shopName)
        {
            ShopProvider.UpdateSuppliers(supplierSet, shopName);
        }

        public static void UpdateProductTypes(DataSet typeSet, string shopName)
        {
            ShopProvider.UpdateProductTypes(typeSet, shopName);
        }

        public static void UpdateBrandCategories(DataSet brandCategorySet, string shopName)
        {
            ShopProvider.UpdateBrandCategories(brandCategorySet, shopName);
        }

        public static void UpdateCategories(DataSet categorySet, string shopName)
        {
            ShopProvider.UpdateCategories(categorySet, shopName);
        }

        public static void UpdateAttributes(DataSet attributeSet, string shopName)
        {
            ShopProvider.UpdateAttributes(attributeSet, shopName);
        }

        /// <summary>
        /// Prepares user text for a LIKE search. Each '*' becomes the SQL wildcard '%', each '--',
        /// ';', single quote or double quote becomes a space, and runs of spaces collapse to one.
        /// For example, "a*b--c" becomes "a%b c". Null or empty input returns null.
        /// </summary>
        public static string CleanSearchString(string searchString)
        {
            if (string.IsNullOrEmpty(searchString))
                return null;

            searchString = searchString.Replace("*", "%");
            searchString = Regex.Replace(searchString, "--|;|'|\"", " ", RegexOptions.Multiline | RegexOptions.Compiled);
            searchString = Regex.Replace(searchString, " {1,}", " ", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled);

            return searchString;
        }

        /// <summary>
        /// The sortable pattern is fixed (yyyy-MM-ddTHH:mm:ss form), so the text does not depend on
        /// the machine's locale settings.
        /// </summary>
        public static string GetSafeSqlDateTimeFormat(DateTime date)
        {
            return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.SortableDateTimePattern, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A URL not starting with 'http' (compared case-insensitively) is made absolute by
        /// dropping the last 8 characters of the shop's ServiceUrl and appending the URL. This step
        /// runs outside the try block, so a ServiceUrl shorter than 8 characters throws to the
        /// caller. The method returns the local path, or an empty string when the name is empty,
        /// the target falls outside the folder, or the download fails.
        /// </summary>
        public static string DownloadImage(WebClient client, ShopInfo shop, string imageUrl)
        {
            if (!imageUrl.StartsWith("http", true, CultureInfo.InvariantCulture))
                imageUrl = shop.ServiceUrl.Substring(0, shop.ServiceUrl.Length - 8) + imageUrl;

            // The local name is whatever follows the last '/' or '\'; a URL ending in a slash
            // gives an empty name.
            string filename = imageUrl.Substring(imageUrl.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
            string imageFolder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "shop/" + shop.ShopName + "/images/";
            string destFilename = imageFolder + filename;

            try
            {
                string fullImageFolder = Path.GetFullPath(imageFolder);
                string fullDestFilename = Path.GetFullPath(destFilename);
                // Comparing fully resolved paths rejects names that leave the images folder. For
                // example, the name '..' resolves to the shop folder itself, which is shorter than
                // the images folder path, so the method returns empty.
                if (string.IsNullOrEmpty(filename) || fullDestFilename.Length <= fullImageFolder.Length ||
                    !fullDestFilename.StartsWith(fullImageFolder, StringComparison.OrdinalIgnoreCase))
                    return string.Empty;

                // DownloadFile writes to destFilename, replacing any existing file with the same
                // name.
                client.DownloadFile(imageUrl, destFilename);
                return destFilename;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Proxy settings come from the shop, and credentials are attached only when ProxyNeedLogin
        /// is set. The caller owns the returned client and must dispose of it.
        /// </summary>
        public static WebClient CreateWebClient(ShopInfo shop)
        {
            WebClient client = new WebClient();
            if (shop.UseProxy)
            {
                WebProxy proxy = new WebProxy(shop.ProxyAddress, shop.ProxyPort);
                if (shop.ProxyNeedLogin)
                    proxy.Credentials = new NetworkCredential(shop.ProxyUsername, shop.ProxyPassword);

                client.Proxy = proxy;
            }
            return client;
        }

        /// <summary>
        /// Reads the whole file into memory and sends it with the name that follows the last '/'; a
        /// path that uses only backslashes is sent whole as the name. A missing file or any read or
        /// service failure returns an empty string.
        /// </summary>
        public static string UploadProductImage(LanvozaService service, string filepath)
        {
            if (string.IsNullOrEmpty(filepath) || !File.Exists(filepath))
                return string.Empty;

            try
            {
                using (Stream fileStream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    byte[] buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, (int)fileStream.Length);

                    return service.UploadProductImage(buffer, filepath.Substring(filepath.LastIndexOf("/") + 1));
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Works like UploadProductImage, but sends the bytes through the service's album upload
        /// call.
        /// </summary>
        public static string UploadAlbumImage(LanvozaService service, string filepath)
        {
            if (string.IsNullOrEmpty(filepath) || !File.Exists(filepath))
                return string.Empty;

            try
            {
                using (Stream fileStream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    byte[] buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, (int)fileStream.Length);

                    return service.UploadAlbumImage(buffer, filepath.Substring(filepath.LastIndexOf("/") + 1));
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
