/*
 * Pulls reference data from each listed shop's service and hands it to ShopHelper one shop at a
 * time, reporting progress through events. Callers fill ShopList, subscribe to ItemUpdated and
 * Finished, then call RunUpdateThread to run StartUpdate on a new thread, or call StartUpdate
 * directly. On the threaded path the handlers run on that worker thread, so UI code has to marshal
 * back itself.
 */
using System;
using System.Collections.Generic;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using Lanvoza.Assistant.Agent;
using System.ComponentModel;
using System.Threading;

namespace Lanvoza.Assistant
{
    public class DataUpdater:Component
    {
        private IContainer components = null;

        public Thread UpdateThread;
        public delegate void AllUpdatedHandler();
        public delegate void ItemUpdatedHandler(string shopName,string nextItem);
        public event ItemUpdatedHandler ItemUpdated;
        public event AllUpdatedHandler Finished;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
        private IList<ShopInfo> shopList;


        /// <summary>
        /// Created on first read so callers can add shops without assigning a list; there is no
        /// setter.
        /// </summary>
        public IList<ShopInfo> ShopList
        {
            get
            {
                if (shopList == null)
                    shopList = new List<ShopInfo>();
                return shopList;
            }
        }
        public DataUpdater()
            : base()
        {
            InitializeComponent();
        }

        public DataUpdater(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// For each shop, five data sets are fetched and stored in a fixed order, each step
        /// preceded by an ItemUpdated call carrying the shop name and a label for that step.
        /// </summary>
        public void StartUpdate()
        {
            foreach (ShopInfo shop in ShopList)
            {
                // Any exception skips the shop's remaining steps, keeps what earlier steps already
                // stored, and moves on to the next shop.
                try
                {
                    LanvozaService service = HiServiceFactory.GetServiceInstance(shop);
                    // A shop that fails the connection test is skipped without raising any event.
                    if (!service.TestConnection())
                        continue;
                    ItemUpdated?.Invoke(shop.ShopName, "供应商资料");
                    ShopHelper.UpdateSuppliers(service.GetSuppliers(),shop.ShopName);
                    ItemUpdated?.Invoke(shop.ShopName, "商品类型");
                    ShopHelper.UpdateProductTypes(service.GetProductTypes(), shop.ShopName);
                    ItemUpdated?.Invoke(shop.ShopName, "品牌分类信息");
                    ShopHelper.UpdateBrandCategories(service.GetBrandCategories(), shop.ShopName);
                    ItemUpdated?.Invoke(shop.ShopName, "商品分类信息");
                    ShopHelper.UpdateCategories(service.GetCategories(), shop.ShopName);
                    
                    ItemUpdated?.Invoke(shop.ShopName, "商品属性及属性值");
                   
                    ShopHelper.UpdateAttributes(service.GetAttributes(), shop.ShopName);
                    
                }
                catch (Exception)
                {
                    
                }
            }
            // Raised once after the loop, even when ShopList is empty or every shop failed.
            Finished?.Invoke();
        }

        public void RunUpdateThread()
        {
            // Each call creates a new thread and overwrites UpdateThread, while earlier threads
            // keep running.
            UpdateThread = new Thread(new ThreadStart(StartUpdate));
            UpdateThread.Start();
        }
    }
}
