/*
 * Edits one stored product of the shop whose name the constructor receives. The form is
 * AddProductForm with its layout, checks and product building; only the data differs. The stored
 * product is read in the constructor, its values fill the controls on load (after AddProductForm's
 * own load handler, which opens the editor page and fills the category list), and its description
 * goes into the editor page once that page has loaded. Saving runs AddProductForm's checks, whose
 * duplicate item number check skips the product's own item number; SaveProduct then keeps what the
 * form does not show from the stored product, updates it with the picture's path, and sets
 * DialogResult.OK, which MainForm waits for to reload its grid.
 */
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Lanvoza.Assistant
{
    /// <summary>
    /// 修改商品窗体
    /// </summary>
    [ComVisible(true)]
    public class EditProductForm : AddProductForm
    {
        /// <summary>
        /// 商品
        /// </summary>
        private ProductInfo storedProduct;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="shopName">店铺名称</param>
        /// <param name="productId">商品编号</param>
        public EditProductForm(string shopName, int productId)
            : base(shopName)
        {
            this.InitializeComponent();
            // Read here rather than on load, because the editor page may finish loading (and ask
            // for the description) before this form's load handler runs.
            this.storedProduct = ShopHelper.GetProduct(productId, shopName);
            this.originalSKU = this.storedProduct.SKU;
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitializeComponent()
        {
            base.SuspendLayout();
            // webBrowserProductDescription
            this.webBrowserProductDescription.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowserProductDescription_DocumentCompleted);
            // EditProductForm
            base.Name = "EditProductForm";
            this.Text = "修改商品";
            // Runs after AddProductForm_Load, which was attached first.
            base.Load += new EventHandler(this.EditProductForm_Load);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">窗体加载事件</param>
        private void EditProductForm_Load(object sender, EventArgs e)
        {
            this.txtProductName.Text = this.storedProduct.ProductName;
            this.txtStock.Text = this.storedProduct.Stock.ToString();
            // Replaces the default item number AddProductForm_Load made.
            this.txtSKU.Text = this.storedProduct.SKU;
            this.txtQuantityLimit.Text = this.storedProduct.QuantityLimit.ToString();
            this.txtWeight.Text = this.storedProduct.Weight.ToString();
            // CategoryId 0 selects "无分类".
            this.dropCategories.SelectedValue = this.storedProduct.CategoryId;
            if (!string.IsNullOrEmpty(this.storedProduct.InFocusImageUrl))
            {
                // Only the location is set: the box loads the picture from it without keeping the
                // file open, so a new picture can later be copied over the stored one.
                this.pictureProduct.ImageLocation = this.storedProduct.InFocusImageUrl;
                this.pictureProduct.SizeMode = PictureBoxSizeMode.Zoom;
            }
            this.txtCostPrice.Text = this.storedProduct.CostPrice.ToString();
            this.txtMarketPrice.Text = this.storedProduct.MarketPrice.ToString();
            this.txtSalePrice.Text = this.storedProduct.SalePrice.ToString();
            this.txtUnit.Text = this.storedProduct.Unit;
            this.txtTitle.Text = this.storedProduct.Title;
            this.txtMeta_Description.Text = this.storedProduct.Meta_Description;
            this.txtMeta_Keywords.Text = this.storedProduct.Meta_Keywords;
            this.radUpselling.Checked = this.storedProduct.Upselling;
            this.radNoUpselling.Checked = !this.storedProduct.Upselling;
            this.chkHotsale.Checked = this.storedProduct.Hotsale;
            this.chkLatest.Checked = this.storedProduct.Latest;
            this.chkRecommended.Checked = this.storedProduct.Recommended;
            this.chkSpecialOffer.Checked = this.storedProduct.SpecialOffer;
            this.txtShortDescription.Text = this.storedProduct.ShortDescription;
        }

        /// <summary>
        /// 编辑器加载完成事件
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">加载完成事件</param>
        private void webBrowserProductDescription_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Puts the stored description into the editor page, from which the save reads it back
            // with GetContents. A null argument cannot be passed to the page's script.
            this.webBrowserProductDescription.Document.InvokeScript("SetContents", new object[] { this.storedProduct.Description ?? string.Empty });
        }

        /// <summary>
        /// 保存商品
        /// </summary>
        /// <param name="product">由窗体生成的商品</param>
        /// <returns>是否保存成功</returns>
        protected override bool SaveProduct(ProductInfo product)
        {
            // The form put the picture's path here; UpdateProduct takes it apart from the stored
            // image path, copying a newly chosen picture over the stored one or clearing it.
            string imagePath = product.InFocusImageUrl;
            product.InFocusImageUrl = this.storedProduct.InFocusImageUrl;
            // What the form does not show is kept as stored, and so are the time added and where
            // the product came from, which AddProductForm sets for a new product.
            product.ProductId = this.storedProduct.ProductId;
            product.TypeId = this.storedProduct.TypeId;
            product.BrandId = this.storedProduct.BrandId;
            product.SupplierId = this.storedProduct.SupplierId;
            product.ThumbnailsUrl = this.storedProduct.ThumbnailsUrl;
            product.MinQuantity = this.storedProduct.MinQuantity;
            product.VistiCounts = this.storedProduct.VistiCounts;
            product.DisplaySequence = this.storedProduct.DisplaySequence;
            product.AddedDate = this.storedProduct.AddedDate;
            product.DataFrom = this.storedProduct.DataFrom;
            product.DataFromId = this.storedProduct.DataFromId;
            if (ShopHelper.UpdateProduct(product, imagePath, this.currentShopname) > 0)
            {
                base.DialogResult = DialogResult.OK;
                return true;
            }
            return false;
        }
    }
}
