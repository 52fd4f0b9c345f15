/*
 * Copies every product row in ProductSet to local storage, usually on a worker thread, and reports
 * progress through three events. For each row of the first table it downloads the focus image and
 * the images of matching rows in the fourth table. It then rewrites relative image links in the
 * description and passes the row with the second to fourth tables to ShopHelper.DownloaderProduct.
 * ProductSet and CurrentShop must be set before starting, and the failure count is handed to
 * Finished at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Net;
using System.Threading;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using System.Runtime.CompilerServices;

namespace Lanvoza.Assistant
{
    public class ProductDownloader : Component
    {
        public delegate void FinishedHandler(int numberFailed);

        public delegate void ItemDownloadedHandler();

        public delegate void ItemDownloadFailedHandler(string productName, string reason);

        /// <summary>
        /// StartDownload invokes this field directly, so handlers run on whichever thread called
        /// StartDownload.
        /// </summary>
        private ItemDownloadFailedHandler itemDownloadFailed;

        private ItemDownloadedHandler itemDownloaded;

        private FinishedHandler finished;

        public Thread DownloadThread;

        public DataSet ProductSet;

        public ShopInfo CurrentShop;

        /// <summary>
        /// Goes up by one for each product that DownloaderProduct rejects or that throws, and
        /// StartDownload never resets it.
        /// </summary>
        private int numberFailed;

        private IContainer components;

        public event ItemDownloadFailedHandler ItemDownloadFailed
        {
            // Synchronized locks the instance, so two threads subscribing at once cannot overwrite
            // each other's Combine result.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.itemDownloadFailed = (ItemDownloadFailedHandler)Delegate.Combine(this.itemDownloadFailed, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.itemDownloadFailed = (ItemDownloadFailedHandler)Delegate.Remove(this.itemDownloadFailed, value);
            }
        }

        public event ItemDownloadedHandler ItemDownloaded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.itemDownloaded = (ItemDownloadedHandler)Delegate.Combine(this.itemDownloaded, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.itemDownloaded = (ItemDownloadedHandler)Delegate.Remove(this.itemDownloaded, value);
            }
        }

        public event FinishedHandler Finished
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.finished = (FinishedHandler)Delegate.Combine(this.finished, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.finished = (FinishedHandler)Delegate.Remove(this.finished, value);
            }
        }

        public ProductDownloader()
        {
            this.InitializeComponent();
        }

        public ProductDownloader(IContainer container)
        {
            // Adding the component to the container means it is disposed when the container is.
            container.Add(this);
            this.InitializeComponent();
        }

        public void StartDownload()
        {
            WebClient client = ShopHelper.CreateWebClient(this.CurrentShop);
            DataTable productTable = this.ProductSet.Tables[0];
            DataTable skuTable = this.ProductSet.Tables[1];
            DataTable attributeTable = this.ProductSet.Tables[2];
            DataTable imageTable = this.ProductSet.Tables[3];
            foreach (DataRow productRow in productTable.Rows)
            {
                productRow.BeginEdit();
                // A DBNull URL is left as it is; otherwise the stored value becomes whatever
                // DownloadImage returns.
                if (!(productRow["InFocusImageUrl"] is DBNull))
                {
                    productRow["InFocusImageUrl"] = ShopHelper.DownloadImage(client, this.CurrentShop, (string)productRow["InFocusImageUrl"]);
                }
                productRow.AcceptChanges();
                productRow.EndEdit();
                // Builds a filter such as "ProductId = 42" to pick this product's image rows from
                // the fourth table; these image steps sit outside the try below, so an exception
                // here ends the loop without raising Finished.
                DataRow[] imageRows = imageTable.Select("ProductId = " + Convert.ToInt32(productRow["ProductId"]));
                for (int i = 0; i < imageRows.Length; i++)
                {
                    DataRow imageRow = imageRows[i];
                    imageRow.BeginEdit();
                    if (!(imageRow["ImageUrl"] is DBNull))
                    {
                        imageRow["ImageUrl"] = ShopHelper.DownloadImage(client, this.CurrentShop, (string)imageRow["ImageUrl"]);
                    }
                    imageRow.AcceptChanges();
                    imageRow.EndEdit();
                }
                productRow["Description"] = productRow["Description"].ToString().Replace("src=\"/Storage/", "src=\"http://" + this.CurrentShop.DomainName + "/Storage/");
                try
                {
                    // A false result and an exception are reported the same way, with the counter
                    // incremented and the same fixed reason sent along with ProductName.
                    if (ShopHelper.DownloaderProduct(productRow, skuTable, attributeTable, imageTable, this.CurrentShop.ShopName))
                    {
                        this.itemDownloaded?.Invoke();
                    }
                    else
                    {
                        this.numberFailed++;
                        this.itemDownloadFailed?.Invoke((string)productRow["ProductName"], "将商品信息保存的到本地时失败");
                    }
                }
                catch (Exception)
                {
                    this.numberFailed++;
                    this.itemDownloadFailed?.Invoke((string)productRow["ProductName"], "将商品信息保存的到本地时失败");
                }
            }
            // Raised once, after the last row, with the running failure total.
            this.finished?.Invoke(this.numberFailed);
        }

        public void RunDownloadThread()
        {
            // Each call starts a new foreground thread, so the process stays alive until the
            // download ends, and event handlers run on that thread rather than the UI thread.
            this.DownloadThread = new Thread(new ThreadStart(this.StartDownload));
            this.DownloadThread.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
