/*
 * Uploads a batch of product rows to a shop through the service that HiServiceFactory returns for
 * CurrentShop, and reports each product's outcome through events. A caller fills Products, the
 * three per-product table dictionaries and CurrentShop, then calls RunUploadThread to do the work
 * on a new thread, or StartUpload to do it on the current one. UploadProduct takes each row in
 * turn. It uploads the main image and the album images first and writes the returned URLs back
 * into the data. It then serializes the row with GetProductInfo and either uploads or updates the
 * product, depending on its DataFrom value. Each product raises ItemUploaded or ItemUploadFailed,
 * and Finished fires once at the end with the failure count.
 */
using System.Data;
using Lanvoza.Assistant.Agent;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lanvoza.Assistant
{
    /// <summary>
    /// 产品上传类
    /// </summary>
    public class ProductUploader : Component
    {       
        private IContainer components;
        public Thread UploadThread;
        /// <summary>
        /// Raised with the product's ProductId (converted to int) and its ProductName after the
        /// service rejects a product or any step for it throws.
        /// </summary>
        public delegate void ItemUploadFailedHandler(int productId, string productName);
        private ItemUploadFailedHandler itemUploadFailed;
        /// <summary>
        /// 定义上传失败时需要执行的事件
        /// </summary>
        public event ItemUploadFailedHandler ItemUploadFailed
        {
            // Synchronized on an instance accessor locks on this object, so subscribers added or
            // removed on different threads do not overwrite each other's delegate combination.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                itemUploadFailed += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                itemUploadFailed -= value;
            }
        }
        public delegate void ItemUploadedHandler(int productId, string productName);
        private ItemUploadedHandler itemUploaded;
        /// <summary>
        /// 定义上传成功时需要执行的事件
        /// </summary>
        public event ItemUploadedHandler ItemUploaded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                itemUploaded += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                itemUploaded -= value;
            }
        }
        /// <summary>
        /// Receives the total of failed products once the loop over Products has ended.
        /// </summary>
        public delegate void FinishedHandler(int numberFailed);
        private FinishedHandler finished;
        /// <summary>
        /// 定义结束时需要执行的事件
        /// </summary>
        public event FinishedHandler Finished
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                finished += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                finished -= value;
            }
        }
        /// <summary>
        /// Must be set before a run. Each row must carry every column that UploadProduct and
        /// GetProductInfo read.
        /// </summary>
        public DataRow[] Products = null;
        /// <summary>
        /// Keyed by ProductId as an int. A product with no entry passes a null table to the
        /// service. The dictionary itself must be non-null because ContainsKey is called on it for
        /// every row.
        /// </summary>
        public Dictionary<int, DataTable> ProductSKUs = null;
        public Dictionary<int, DataTable> ProductAttributes = null;
        public Dictionary<int, DataTable> ProductImages = null;
        public ShopInfo CurrentShop = null;
        /// <summary>
        /// Counts failures from construction onward. It only ever increases and is the value passed
        /// to Finished.
        /// </summary>
        private int numberFailed = 0;
        public ProductUploader()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Adding this component to the container lets the container dispose it together with its
        /// own components.
        /// </summary>
        public ProductUploader(IContainer container)
        {
            container.Add(this);
            this.InitializeComponent();

            
        }

        private void UploadProduct()
        {
            // One service instance is obtained per run and shared by every product in the batch.
            LanvozaService lanvozaServ = HiServiceFactory.GetServiceInstance(CurrentShop);
            DataTable productImages = null;
            DataTable productskus = null;
            DataTable productAttributes = null;
            ProductFrom from;
            foreach (DataRow row in Products)
            {
                // Reset for each row, so a product without dictionary entries does not send the
                // previous product's tables.
                productImages = null;
                productskus = null;
                productAttributes = null;

                // Any exception while handling one product counts as a single failure, and the
                // loop moves on to the next row.
                try
                {

                    row.BeginEdit();

                    // 取得产品当前的来源
                    from = ProductFrom.Add;
                    // A DBNull DataFrom is treated as a new product (Add); otherwise the stored
                    // int is cast to ProductFrom.
                    if (row["DataFrom"] != DBNull.Value)
                        from = (ProductFrom)(int)row["DataFrom"];

                    // 上传产品根图

                    if (row["InFocusImageUrl"] != DBNull.Value)
                    {
                        // The result is read as at least two '|'-separated parts, each of the form
                        // key=value, and only the text after the first '=' is kept. For example
                        // "a=X|b=Y" sets InFocusImageUrl to X and ThumbnailsUrl to Y. A part with
                        // no '=' gives IndexOf -1, so Substring(0) keeps the whole part.
                        string imgThumbs = ShopHelper.UploadProductImage(lanvozaServ, (string)row["InFocusImageUrl"]);
                        if (!string.IsNullOrEmpty(imgThumbs))
                        {
                            var imgThumbsParts = imgThumbs.Split('|');
                            row["InFocusImageUrl"] = imgThumbsParts[0].Substring(imgThumbsParts[0].IndexOf('=') + 1);
                            row["ThumbnailsUrl"] = imgThumbsParts[1].Substring(imgThumbsParts[1].IndexOf('=') + 1);

                        }
                        else
                        {
                            // Clearing both URLs makes GetProductInfo leave them out, because it
                            // skips empty strings.
                            row["InFocusImageUrl"] = string.Empty;
                            row["ThumbnailsUrl"] = string.Empty;
                        }
                    }
                    else
                    {
                        row["InFocusImageUrl"] = string.Empty;
                        row["ThumbnailsUrl"] = string.Empty;
                    }

                    // DataRow.AcceptChanges ends the edit and marks the new URLs as the row's
                    // original values, so the following EndEdit has nothing pending.
                    row.AcceptChanges();
                    row.EndEdit();

                    if (ProductImages.ContainsKey(Convert.ToInt32(row["ProductId"])))
                    {
                        // 处理产品图片，产品图片是DataTable类型
                        productImages = ProductImages[Convert.ToInt32(row["ProductId"])];
                        // Each ImageUrl is replaced in place by what UploadAlbumImage returns. The
                        // table is the same object held in ProductImages, so the caller sees the
                        // new URLs.
                        productImages.BeginInit();
                        foreach (DataRow img in productImages.Rows)
                        {
                            img["ImageUrl"] = ShopHelper.UploadAlbumImage(lanvozaServ, (string)img["ImageUrl"]);

                        }
                        productImages.AcceptChanges();
                        productImages.EndInit();

                    }

                    if (ProductSKUs.ContainsKey(Convert.ToInt32(row["ProductId"])))
                        productskus = ProductSKUs[Convert.ToInt32(row["ProductId"])];
                    if (ProductAttributes.ContainsKey(Convert.ToInt32(row["ProductId"])))
                        productAttributes = ProductAttributes[Convert.ToInt32(row["ProductId"])];

                    // Built only after the image uploads, so the serialized text carries the new
                    // main and thumbnail URLs.
                    string productInfo = this.GetProductInfo(row);

                    // Only products whose source is DownLoad are sent through UpdateProduct. Every
                    // other source, including the default Add, goes through UploadProduct.
                    if (from != ProductFrom.DownLoad)
                    {
                        // 调用Agent的UploadProduct上传产品信息
                        if (lanvozaServ.UploadProduct(productInfo, productskus, productAttributes, productImages))
                            this.itemUploaded?.Invoke(Convert.ToInt32(row["ProductId"]), (string)row["ProductName"]);
                        else
                        {
                            // A false result from the service counts the same as an exception: one
                            // failure plus the failure event.
                            numberFailed += 1;
                            this.itemUploadFailed?.Invoke(Convert.ToInt32(row["ProductId"]), (string)row["ProductName"]);
                        }
                    }
                    else   // 对从网店下载的产品则调用UpdateProduct更新产品
                    {
                        if (lanvozaServ.UpdateProduct(productInfo, productskus, productAttributes, productImages))
                            this.itemUploaded?.Invoke(Convert.ToInt32(row["ProductId"]), (string)row["ProductName"]);
                        else
                        {
                            numberFailed += 1;
                            this.itemUploadFailed?.Invoke(Convert.ToInt32(row["ProductId"]), (string)row["ProductName"]);
                        }
                    }
                }
                catch (Exception)
                {
                    numberFailed += 1;
                    this.itemUploadFailed?.Invoke(Convert.ToInt32(row["ProductId"]), (string)row["ProductName"]);
                }
            }

            // Raised after the loop even when Products has no rows; in that case it reports the
            // current count unchanged.
            this.finished?.Invoke(numberFailed);
        }

        /// <summary>
        /// Builds key=value pairs separated by newlines. CategoryId, DataFromId, the five flags,
        /// SalePrice, VistiCounts and DisplaySequence are cast without a DBNull check, so those
        /// columns must hold values. Other fields are left out when they are DBNull, and string
        /// fields are also left out when they are empty.
        /// </summary>
        private string GetProductInfo(DataRow productRow)
        {
            StringBuilder sbProductInfo = new StringBuilder();
            sbProductInfo.AppendFormat("CategoryId={0}", (int)productRow["CategoryId"]).AppendLine();
            if (productRow["TypeId"] != DBNull.Value)
                sbProductInfo.AppendFormat("TypeId={0}", (int)productRow["TypeId"]).AppendLine();
            // The ProductId key carries the row's DataFromId string, not its local ProductId.
            sbProductInfo.AppendFormat("ProductId={0}", (string)productRow["DataFromId"]).AppendLine();
            if (productRow["BrandId"] != DBNull.Value)
                 sbProductInfo.AppendFormat("BrandId={0}", (int)productRow["BrandId"]).AppendLine();
            if (productRow["SKU"] != DBNull.Value && !string.IsNullOrEmpty((string)productRow["SKU"]))
                sbProductInfo.AppendFormat("SKU={0}", ((string)productRow["SKU"]).Replace("\r\n", "\\r\\n").Replace("\r", "\\r\\n").Replace("\n", "\\r\\n")).AppendLine();
            if (productRow["SupplierId"] != DBNull.Value)
                sbProductInfo.AppendFormat("SupplierId={0}",(int) productRow["SupplierId"]).AppendLine();
            if (productRow["ProductName"] != DBNull.Value&&!string.IsNullOrEmpty((string)productRow["ProductName"]) )
                sbProductInfo.AppendFormat("ProductName={0}", ((string)productRow["ProductName"]).Replace("\r\n","\\r\\n").Replace("\r","\\r\\n").Replace("\n","\\r\\n")).AppendLine();
            if (productRow["ShortDescription"] != DBNull.Value && !string.IsNullOrEmpty((string)productRow["ShortDescription"]))
                sbProductInfo.AppendFormat("ShortDescription={0}", ((string)productRow["ShortDescription"]).Replace("\r\n", "\\r\\n").Replace("\r", "\\r\\n").Replace("\n", "\\r\\n")).AppendLine();
            if (productRow["Unit"] != DBNull.Value && !string.IsNullOrEmpty((string)productRow["Unit"]))
                sbProductInfo.AppendFormat("Unit={0}", ((string)productRow["Unit"]).Replace("\r\n", "\\r\\n").Replace("\r", "\\r\\n").Replace("\n", "\\r\\n")).AppendLine();
            if (productRow["Description"] != DBNull.Value && !string.IsNullOrEmpty((string)productRow["Description"]))
                sbProductInfo.AppendFormat("Description={0}", ((string)productRow["Description"]).Replace("\r\n", "\\r\\n").Replace("\r", "\\r\\n").Replace("\n", "\\r\\n")).AppendLine();
            if (productRow["Title"] != DBNull.Value && !string.IsNullOrEmpty((string)productRow["Title"]))
                sbProductInfo.AppendFormat("Title={0}", ((string)productRow["Title"]).Replace("\r\n", "\\r\\n").Replace("\r", "\\r\\n").Replace("\n", "\\r\\n")).AppendLine();
            if (productRow["Meta_Description"] != DBNull.Value && !string.IsNullOrEmpty((string)productRow["Meta_Description"]))
                sbProductInfo.AppendFormat("Meta_Description={0}", ((string)productRow["Meta_Description"]).Replace("\r\n", "\\r\\n").Replace("\r", "\\r\\n").Replace("\n", "\\r\\n")).AppendLine();
            if (productRow["Meta_Keywords"] != DBNull.Value && !string.IsNullOrEmpty((string)productRow["Meta_Keywords"]))
                sbProductInfo.AppendFormat("Meta_Keywords={0}", ((string)productRow["Meta_Keywords"]).Replace("\r\n", "\\r\\n").Replace("\r", "\\r\\n").Replace("\n", "\\r\\n")).AppendLine();
            if (productRow["ThumbnailsUrl"] != DBNull.Value && !string.IsNullOrEmpty((string)productRow["ThumbnailsUrl"]))
                sbProductInfo.AppendFormat("ThumbnailsUrl={0}", ((string)productRow["ThumbnailsUrl"]).Replace("\r\n", "\\r\\n").Replace("\r", "\\r\\n").Replace("\n", "\\r\\n")).AppendLine();
            if (productRow["InFocusImageUrl"] != DBNull.Value && !string.IsNullOrEmpty((string)productRow["InFocusImageUrl"]))
                sbProductInfo.AppendFormat("InFocusImageUrl={0}", ((string)productRow["InFocusImageUrl"]).Replace("\r\n", "\\r\\n").Replace("\r", "\\r\\n").Replace("\n", "\\r\\n")).AppendLine();
            // The flags are written as lowercase true/false rather than through bool.ToString,
            // which would give True/False.
            sbProductInfo.AppendFormat("Recommended={0}",(bool) productRow["Recommended"]?"true":"false").AppendLine();
            sbProductInfo.AppendFormat("Latest={0}", (bool)productRow["Latest"]? "true" : "false").AppendLine();
            sbProductInfo.AppendFormat("Hotsale={0}", (bool)productRow["Hotsale"]? "true" : "false").AppendLine();
            sbProductInfo.AppendFormat("SpecialOffer={0}", (bool)productRow["SpecialOffer"]? "true" : "false").AppendLine();
             if (productRow["CostPrice"] != DBNull.Value)
                 sbProductInfo.AppendFormat("CostPrice={0}",(decimal) productRow["CostPrice"]).AppendLine();
            if (productRow["MarketPrice"] != DBNull.Value)
                 sbProductInfo.AppendFormat("MarketPrice={0}",(decimal) productRow["MarketPrice"]).AppendLine();
            sbProductInfo.AppendFormat("SalePrice={0}", (decimal)productRow["SalePrice"]).AppendLine();
            if (productRow["Weight"] != DBNull.Value)
                 sbProductInfo.AppendFormat("Weight={0}",(int) productRow["Weight"]).AppendLine();
            if (productRow["Stock"] != DBNull.Value)
                 sbProductInfo.AppendFormat("Stock={0}",(int) productRow["Stock"]).AppendLine();
            if (productRow["MinQuantity"] != DBNull.Value)
                sbProductInfo.AppendFormat("MinQuantity={0}", (int)productRow["MinQuantity"]).AppendLine();
            if (productRow["QuantityLimit"] != DBNull.Value)
                sbProductInfo.AppendFormat("QuantityLimit={0}", (int)productRow["QuantityLimit"]).AppendLine();
            sbProductInfo.AppendFormat("VistiCounts={0}",(int) productRow["VistiCounts"]).AppendLine();
            sbProductInfo.AppendFormat("DisplaySequence={0}",(int) productRow["DisplaySequence"]).AppendLine();
            if (productRow["AddedDate"] != DBNull.Value)
                sbProductInfo.AppendFormat("AddedDate={0}", (DateTime)productRow["AddedDate"]).AppendLine();
            // The last pair has no AppendLine, so the text ends without a trailing newline.
            sbProductInfo.AppendFormat("Upselling={0}", (bool)productRow["Upselling"]? "true" : "false");
            return sbProductInfo.ToString();
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// Disposes the designer container before the base Component cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion


        /// <summary>
        /// Each call starts a new thread and UploadThread keeps only the latest one. Event handlers
        /// run on that thread, not on the caller's.
        /// </summary>
        public void RunUploadThread()
        {
            UploadThread = new Thread(new ThreadStart(this.StartUpload));
            UploadThread.Start();
        }
        /// <summary>
        /// Runs the whole batch on the calling thread and returns only after Finished has been
        /// raised.
        /// </summary>
        public void StartUpload()
        {
            this.UploadProduct();
        }
    }
}
