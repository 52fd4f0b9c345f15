/*
 * Uploads the products checked in the main window's grid to the shop. The constructor only stores
 * the shop name and rows; Load looks up the shop (closing the dialog if it is missing) and lists
 * the rows, reading each product id from cell 1. Upload reads the products and their SKU, attribute
 * and image tables from the local database and hands them to a ProductUploader on a worker thread;
 * its events are marshalled back to this form, which marks each product as uploaded or failed and
 * moves the progress bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;

namespace Lanvoza.Assistant
{
    public class UploadForm : Form
    {
        private IContainer components;
        private GroupBox groupBox1;
        private ListView lvProducts;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ProgressBar pbUpload;
        private Label lblStatus;
        private Button btnUpload;
        private Button btnClose;

        private string currentShopname;
        private ShopInfo shop;
        private IList<DataGridViewRow> selectedRows;
        /// <summary>
        /// Product ids in the order of the selected rows; filled on load and read at upload.
        /// </summary>
        private IList<int> productList;
        private ProductUploader uploader;
        /// <summary>
        /// True from the start of an upload until Finished arrives; the dialog cannot be closed
        /// meanwhile, because the worker thread still posts its events to it.
        /// </summary>
        private bool uploading;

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
            components = new System.ComponentModel.Container();
            groupBox1 = new System.Windows.Forms.GroupBox();
            lvProducts = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            columnHeader3 = new System.Windows.Forms.ColumnHeader();
            pbUpload = new System.Windows.Forms.ProgressBar();
            lblStatus = new System.Windows.Forms.Label();
            btnUpload = new System.Windows.Forms.Button();
            btnClose = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.lvProducts);
            groupBox1.Controls.Add(this.pbUpload);
            groupBox1.Controls.Add(this.lblStatus);
            groupBox1.Location = new System.Drawing.Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(460, 286);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "上传的商品";
            // 
            // lvProducts
            // 
            lvProducts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            lvProducts.GridLines = true;
            lvProducts.Location = new System.Drawing.Point(16, 20);
            lvProducts.MultiSelect = false;
            lvProducts.Name = "lvProducts";
            lvProducts.Size = new System.Drawing.Size(428, 200);
            lvProducts.TabIndex = 0;
            lvProducts.UseCompatibleStateImageBehavior = false;
            lvProducts.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "商品编号";
            columnHeader1.Width = 63;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "商品名称";
            columnHeader2.Width = 260;
            // 
            // columnHeader3
            // 
            columnHeader3.Text = "上传状态";
            columnHeader3.Width = 80;
            // 
            // pbUpload
            // 
            pbUpload.Location = new System.Drawing.Point(16, 230);
            pbUpload.Name = "pbUpload";
            pbUpload.Size = new System.Drawing.Size(428, 20);
            pbUpload.TabIndex = 1;
            // 
            // lblStatus
            // 
            lblStatus.AutoSize = true;
            lblStatus.Location = new System.Drawing.Point(14, 260);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new System.Drawing.Size(430, 12);
            lblStatus.TabIndex = 2;
            lblStatus.Text = "点击上传将以上商品上传到店铺";
            // 
            // btnUpload
            // 
            btnUpload.Location = new System.Drawing.Point(316, 306);
            btnUpload.Name = "btnUpload";
            btnUpload.Size = new System.Drawing.Size(75, 23);
            btnUpload.TabIndex = 1;
            btnUpload.Text = "上传(&U)";
            btnUpload.UseVisualStyleBackColor = true;
            btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // btnClose
            // 
            btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnClose.Location = new System.Drawing.Point(397, 306);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 23);
            btnClose.TabIndex = 2;
            btnClose.Text = "关闭(&C)";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // UploadForm
            // 
            AcceptButton = btnUpload;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnClose;
            ClientSize = new System.Drawing.Size(484, 337);
            Controls.Add(btnClose);
            Controls.Add(btnUpload);
            Controls.Add(groupBox1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UploadForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "上传商品";
            Load += new System.EventHandler(this.UploadForm_Load);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UploadForm_FormClosing);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The rows are not read until Load runs, so the caller's list must still hold them when
        /// the form is shown.
        /// </summary>
        public UploadForm(string shopName, IList<DataGridViewRow> selectedRows)
        {
            // InitializeComponent runs first so that the controls exist before Load fills them.
            InitializeComponent();
            currentShopname = shopName;
            this.selectedRows = selectedRows;
        }

        private void UploadForm_Load(object sender, EventArgs e)
        {
            this.shop = LocalHelper.GetShopInfo(this.currentShopname);
            // When there is no shop, the dialog shows a message and closes before any row is read;
            // uploading is still false then, so FormClosing lets the close go through.
            if (this.shop == null)
            {
                MessageBox.Show("当前店铺不存在或已被删除，上传窗口将自动关闭!", "上传商品", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.Close();
                return;
            }
            this.Text = "上传商品 - " + this.currentShopname;

            this.productList = new List<int>();
            foreach (DataGridViewRow row in this.selectedRows)
            {
                // Cell 1 must hold the product id; Convert.ToInt32 gives 0 for a null value and
                // throws for text that is not a number.
                int productId = Convert.ToInt32(row.Cells[1].Value);
                ListViewItem item = new ListViewItem(new string[] {
                    productId.ToString(),
                    Convert.ToString(row.Cells["colProductName"].Value),
                    "等待上传"
                });
                // The id text becomes the item's key, which ShowItemStatus uses to find it; with
                // two rows of the same id the key finds only the first, so the second keeps its
                // waiting status.
                item.Name = productId.ToString();
                this.lvProducts.Items.Add(item);
                this.productList.Add(productId);
            }
        }

        private void UploadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // btnClose is disabled during an upload, so this catches the title-bar close and
            // Alt+F4; setting Cancel keeps the form open.
            if (this.uploading)
            {
                MessageBox.Show("正在上传商品，请等待上传完成!", "上传商品", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            // The progress maximum comes from the rows returned here, not from productList: with 5
            // products selected and 4 rows returned, the bar runs from 0 to 4.
            DataTable products = ShopHelper.GetUploadProducts(this.currentShopname, this.productList);

            // Every item is reset to waiting in black, so a second upload does not show statuses
            // left over from the first.
            foreach (ListViewItem item in this.lvProducts.Items)
            {
                item.SubItems[2].Text = "等待上传";
                item.ForeColor = Color.Black;
            }
            this.pbUpload.Minimum = 0;
            this.pbUpload.Maximum = products.Rows.Count;
            this.pbUpload.Value = 0;
            this.lblStatus.Text = string.Format("正在上传商品(共{0}个)...", products.Rows.Count);
            // Both buttons stay disabled, and uploading stays true, until ShowFinished runs, so a
            // second upload cannot start over the first.
            this.btnUpload.Enabled = false;
            this.btnClose.Enabled = false;
            this.uploading = true;

            // A fresh uploader is made on every click over this form's components container; its
            // tables, the shop and all three handlers are set before RunUploadThread starts the
            // worker.
            this.uploader = new ProductUploader(this.components);
            this.uploader.Products = products.Select();
            this.uploader.ProductSKUs = ShopHelper.GetUploadProductSKUs(this.currentShopname, this.productList);
            this.uploader.ProductAttributes = ShopHelper.GetUploadProductAttributes(this.currentShopname, this.productList);
            this.uploader.ProductImages = ShopHelper.GetUploadProductImages(this.currentShopname, this.productList);
            this.uploader.CurrentShop = this.shop;
            this.uploader.ItemUploaded += new ProductUploader.ItemUploadedHandler(this.uploader_ItemUploaded);
            this.uploader.ItemUploadFailed += new ProductUploader.ItemUploadFailedHandler(this.uploader_ItemUploadFailed);
            this.uploader.Finished += new ProductUploader.FinishedHandler(this.uploader_Finished);
            this.uploader.RunUploadThread();
        }

        // The three handlers run on the upload thread and only post the work to this form.
        private void uploader_ItemUploaded(int productId, string productName)
        {
            // BeginInvoke returns at once, so the worker never waits for the form; the posted
            // calls run on the UI thread in the order they were posted.
            this.BeginInvoke(new ProductUploader.ItemUploadedHandler(this.ShowUploaded), productId, productName);
        }

        private void uploader_ItemUploadFailed(int productId, string productName)
        {
            this.BeginInvoke(new ProductUploader.ItemUploadFailedHandler(this.ShowFailed), productId, productName);
        }

        private void uploader_Finished(int numberFailed)
        {
            this.BeginInvoke(new ProductUploader.FinishedHandler(this.ShowFinished), numberFailed);
        }

        private void ShowUploaded(int productId, string productName)
        {
            this.ShowItemStatus(productId, "上传成功", Color.Black);
        }

        private void ShowFailed(int productId, string productName)
        {
            this.ShowItemStatus(productId, "上传失败", Color.Red);
        }

        private void ShowItemStatus(int productId, string status, Color color)
        {
            // The string indexer finds the item by its key and gives null when none matches; the
            // progress bar and label still advance in that case.
            ListViewItem item = this.lvProducts.Items[productId.ToString()];
            if (item != null)
            {
                item.SubItems[2].Text = status;
                item.ForeColor = color;
            }
            // Value may not pass Maximum, where the setter throws; with a maximum of 3, a fourth
            // report leaves the bar at 3.
            if (this.pbUpload.Value < this.pbUpload.Maximum)
            {
                this.pbUpload.Value++;
            }
            this.lblStatus.Text = string.Format("正在上传商品({0}/{1})...", this.pbUpload.Value, this.pbUpload.Maximum);
        }

        private void ShowFinished(int numberFailed)
        {
            // This is cleared first so that the dialog can be closed again once the buttons come
            // back.
            this.uploading = false;
            // The success count is derived, not counted: 10 rows with numberFailed 3 reads as 7
            // succeeded.
            this.lblStatus.Text = string.Format("上传完成，共{0}个商品，成功{1}个，失败{2}个", this.pbUpload.Maximum, this.pbUpload.Maximum - numberFailed, numberFailed);
            this.btnUpload.Enabled = true;
            this.btnClose.Enabled = true;
        }
    }
}
