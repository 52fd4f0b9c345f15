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
        private ProductInfo product;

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
            this.product = ShopHelper.GetProduct(productId, shopName);
            this.originalSKU = this.product.SKU;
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
            this.txtProductName.Text = this.product.ProductName;
            this.txtStock.Text = this.product.Stock.ToString();
            // Replaces the default item number AddProductForm_Load made.
            this.txtSKU.Text = this.product.SKU;
            this.txtQuantityLimit.Text = this.product.QuantityLimit.ToString();
            this.txtWeight.Text = this.product.Weight.ToString();
            // CategoryId 0 selects "无分类".
            this.dropCategories.SelectedValue = this.product.CategoryId;
            if (!string.IsNullOrEmpty(this.product.InFocusImageUrl))
            {
                // Only the location is set: the box loads the picture from it without keeping the
                // file open, so a new picture can later be copied over the stored one.
                this.pictureProduct.ImageLocation = this.product.InFocusImageUrl;
                this.pictureProduct.SizeMode = PictureBoxSizeMode.Zoom;
            }
            this.txtCostPrice.Text = this.product.CostPrice.ToString();
            this.txtMarketPrice.Text = this.product.MarketPrice.ToString();
            this.txtSalePrice.Text = this.product.SalePrice.ToString();
            this.txtUnit.Text = this.product.Unit;
            this.txtTitle.Text = this.product.Title;
            this.txtMeta_Description.Text = this.product.Meta_Description;
            this.txtMeta_Keywords.Text = this.product.Meta_Keywords;
            this.radUpselling.Checked = this.product.Upselling;
            this.radNoUpselling.Checked = !this.product.Upselling;
            this.chkHotsale.Checked = this.product.Hotsale;
            this.chkLatest.Checked = this.product.Latest;
            this.chkRecommended.Checked = this.product.Recommended;
            this.chkSpecialOffer.Checked = this.product.SpecialOffer;
            this.txtShortDescription.Text = this.product.ShortDescription;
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
            this.webBrowserProductDescription.Document.InvokeScript("SetContents", new object[] { this.product.Description ?? string.Empty });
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
            product.InFocusImageUrl = this.product.InFocusImageUrl;
            // What the form does not show is kept as stored, and so are the time added and where
            // the product came from, which AddProductForm sets for a new product.
            product.ProductId = this.product.ProductId;
            product.TypeId = this.product.TypeId;
            product.BrandId = this.product.BrandId;
            product.SupplierId = this.product.SupplierId;
            product.ThumbnailsUrl = this.product.ThumbnailsUrl;
            product.MinQuantity = this.product.MinQuantity;
            product.VistiCounts = this.product.VistiCounts;
            product.DisplaySequence = this.product.DisplaySequence;
            product.AddedDate = this.product.AddedDate;
            product.DataFrom = this.product.DataFrom;
            product.DataFromId = this.product.DataFromId;
            if (ShopHelper.UpdateProduct(product, imagePath, this.currentShopname) > 0)
            {
                base.DialogResult = DialogResult.OK;
                return true;
            }
            return false;
        }
    }
}
