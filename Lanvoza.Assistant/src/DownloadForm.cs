/*
 * Downloads the shop's products into the local database. The product name and SKU boxes become the
 * filter text the shop service runs over its products (empty boxes mean all products). The found
 * products go to a ProductDownloader on a worker thread; its events are marshalled back to this
 * form, which moves the progress bar and lists each product that failed with its reason. When the
 * downloader finishes, the owner MainForm reloads its product grid.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Lanvoza.Assistant.Agent;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;

namespace Lanvoza.Assistant
{
    /// <summary>
    /// Shows a download dialog for one shop, named in the constructor. Its owner must be a
    /// MainForm, because ShowFinished casts Owner to that type.
    /// </summary>
    public class DownloadForm : Form
    {
        /// <summary>
        /// Created in InitializeComponent and passed to each ProductDownloader as its container.
        /// </summary>
        private IContainer components;
        private GroupBox groupBox1;
        private Label label1;
        private TextBox txtProductName;
        private Label label2;
        private TextBox txtSKU;
        private GroupBox groupBox2;
        private ProgressBar pbDownload;
        private Label lblStatus;
        private ListView lvFailed;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Button btnDownload;
        private Button btnClose;

        /// <summary>
        /// Set by the constructor; the ShopInfo is looked up from it only in the Load handler.
        /// </summary>
        private string currentShopname;
        private ShopInfo shop;
        /// <summary>
        /// A new downloader is created on each download click and replaces the previous one.
        /// </summary>
        private ProductDownloader downloader;
        /// <summary>
        /// True from the start of a download until Finished arrives; the dialog cannot be closed
        /// meanwhile, because the worker thread still posts its events to it.
        /// </summary>
        private bool downloading;
        /// <summary>
        /// The row count of the found products. It is the progress maximum and the total shown in
        /// every status line.
        /// </summary>
        private int totalCount;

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
            label1 = new System.Windows.Forms.Label();
            txtProductName = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            txtSKU = new System.Windows.Forms.TextBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            pbDownload = new System.Windows.Forms.ProgressBar();
            lblStatus = new System.Windows.Forms.Label();
            lvFailed = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            btnDownload = new System.Windows.Forms.Button();
            btnClose = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.label1);
            groupBox1.Controls.Add(this.txtProductName);
            groupBox1.Controls.Add(this.label2);
            groupBox1.Controls.Add(this.txtSKU);
            groupBox1.Location = new System.Drawing.Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(460, 56);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "搜索条件";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(14, 25);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(65, 12);
            label1.TabIndex = 0;
            label1.Text = "商品名称：";
            // 
            // txtProductName
            // 
            txtProductName.Location = new System.Drawing.Point(85, 21);
            txtProductName.Name = "txtProductName";
            txtProductName.Size = new System.Drawing.Size(150, 21);
            txtProductName.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(250, 25);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(41, 12);
            label2.TabIndex = 2;
            label2.Text = "货号：";
            // 
            // txtSKU
            // 
            txtSKU.Location = new System.Drawing.Point(297, 21);
            txtSKU.Name = "txtSKU";
            txtSKU.Size = new System.Drawing.Size(150, 21);
            txtSKU.TabIndex = 3;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(this.pbDownload);
            groupBox2.Controls.Add(this.lblStatus);
            groupBox2.Controls.Add(this.lvFailed);
            groupBox2.Location = new System.Drawing.Point(12, 78);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(460, 220);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "下载进度";
            // 
            // pbDownload
            // 
            pbDownload.Location = new System.Drawing.Point(16, 20);
            pbDownload.Name = "pbDownload";
            pbDownload.Size = new System.Drawing.Size(428, 20);
            pbDownload.TabIndex = 0;
            // 
            // lblStatus
            // 
            lblStatus.AutoSize = true;
            lblStatus.Location = new System.Drawing.Point(14, 47);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new System.Drawing.Size(430, 12);
            lblStatus.TabIndex = 1;
            lblStatus.Text = "请输入搜索条件，然后点击下载(留空则下载全部商品)";
            // 
            // lvFailed
            // 
            lvFailed.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            lvFailed.GridLines = true;
            lvFailed.Location = new System.Drawing.Point(16, 66);
            lvFailed.MultiSelect = false;
            lvFailed.Name = "lvFailed";
            lvFailed.Size = new System.Drawing.Size(428, 140);
            lvFailed.TabIndex = 2;
            lvFailed.UseCompatibleStateImageBehavior = false;
            lvFailed.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "下载失败的商品";
            columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "失败原因";
            columnHeader2.Width = 200;
            // 
            // btnDownload
            // 
            btnDownload.Location = new System.Drawing.Point(316, 306);
            btnDownload.Name = "btnDownload";
            btnDownload.Size = new System.Drawing.Size(75, 23);
            btnDownload.TabIndex = 2;
            btnDownload.Text = "下载(&D)";
            btnDownload.UseVisualStyleBackColor = true;
            btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnClose
            // 
            btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnClose.Location = new System.Drawing.Point(397, 306);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 23);
            btnClose.TabIndex = 3;
            btnClose.Text = "关闭(&C)";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // DownloadForm
            // 
            AcceptButton = btnDownload;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnClose;
            ClientSize = new System.Drawing.Size(484, 337);
            Controls.Add(btnClose);
            Controls.Add(btnDownload);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DownloadForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "下载商品";
            Load += new System.EventHandler(this.DownloadForm_Load);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DownloadForm_FormClosing);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        public DownloadForm(string shopName)
        {
            InitializeComponent();
            currentShopname = shopName;
        }

        private void DownloadForm_Load(object sender, EventArgs e)
        {
            // The lookup happens on load, so a shop deleted after the dialog was created is caught
            // when the dialog is shown.
            this.shop = LocalHelper.GetShopInfo(this.currentShopname);
            if (this.shop == null)
            {
                MessageBox.Show("当前店铺不存在或已被删除，下载窗口将自动关闭!", "下载商品", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // downloading is still false here, so FormClosing lets this Close go through.
                this.Close();
                return;
            }
            this.Text = "下载商品 - " + this.currentShopname;
        }

        private void DownloadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This applies to every way of closing, including the title-bar button, since the
            // Close button is disabled during a download anyway.
            if (this.downloading)
            {
                MessageBox.Show("正在下载商品，请等待下载完成!", "下载商品", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Builds a filter such as "ProductName LIKE '%bag%' AND SKU LIKE '%12%'"; a box left empty
        /// adds no condition, so two empty boxes give the empty text that means all products.
        /// </summary>
        private string GetQuery()
        {
            string query = string.Empty;
            // Each box is trimmed and then passed through CleanSearchString before its text is
            // placed between the LIKE quotes.
            string productName = ShopHelper.CleanSearchString(this.txtProductName.Text.Trim());
            string sku = ShopHelper.CleanSearchString(this.txtSKU.Text.Trim());
            if (!string.IsNullOrEmpty(productName))
            {
                query = "ProductName LIKE '%" + productName + "%'";
            }
            if (!string.IsNullOrEmpty(sku))
            {
                if (query.Length > 0)
                {
                    query += " AND ";
                }
                query += "SKU LIKE '%" + sku + "%'";
            }
            return query;
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            DataSet productSet;
            try
            {
                LanvozaService service = HiServiceFactory.GetServiceInstance(this.shop);
                productSet = service.DownloadProducts(this.GetQuery());
            }
            catch (Exception ex)
            {
                MessageBox.Show("连接店铺下载商品信息失败：" + ex.Message, "下载商品", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A null set and a first table with no rows are both treated as "nothing matches", and
            // no downloader is started.
            if (productSet == null || productSet.Tables[0].Rows.Count == 0)
            {
                MessageBox.Show("店铺中没有符合条件的商品!", "下载商品", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // With 25 rows the bar runs from 0 to 25 and the status reads "(共25个)".
            this.totalCount = productSet.Tables[0].Rows.Count;
            this.lvFailed.Items.Clear();
            this.pbDownload.Minimum = 0;
            this.pbDownload.Maximum = this.totalCount;
            this.pbDownload.Value = 0;
            this.lblStatus.Text = string.Format("正在下载商品(共{0}个)...", this.totalCount);
            // Buttons and flag are set before the thread starts, so no second download or close
            // can begin while events are pending.
            this.btnDownload.Enabled = false;
            this.btnClose.Enabled = false;
            this.downloading = true;

            this.downloader = new ProductDownloader(this.components);
            this.downloader.ProductSet = productSet;
            this.downloader.CurrentShop = this.shop;
            this.downloader.ItemDownloaded += new ProductDownloader.ItemDownloadedHandler(this.downloader_ItemDownloaded);
            this.downloader.ItemDownloadFailed += new ProductDownloader.ItemDownloadFailedHandler(this.downloader_ItemDownloadFailed);
            this.downloader.Finished += new ProductDownloader.FinishedHandler(this.downloader_Finished);
            // The worker thread is started and the click handler returns at once; progress arrives
            // only through the three events.
            this.downloader.RunDownloadThread();
        }

        // The three handlers run on the download thread and only post the work to this form.
        private void downloader_ItemDownloaded()
        {
            // BeginInvoke queues the work on the UI thread without making the worker wait for it.
            this.BeginInvoke(new MethodInvoker(this.StepProgress));
        }

        private void downloader_ItemDownloadFailed(string productName, string reason)
        {
            this.BeginInvoke(new ProductDownloader.ItemDownloadFailedHandler(this.ShowFailed), productName, reason);
        }

        private void downloader_Finished(int numberFailed)
        {
            this.BeginInvoke(new ProductDownloader.FinishedHandler(this.ShowFinished), numberFailed);
        }

        private void StepProgress()
        {
            // The check keeps Value from passing Maximum if more item events arrive than there
            // were rows.
            if (this.pbDownload.Value < this.pbDownload.Maximum)
            {
                this.pbDownload.Value++;
            }
            this.lblStatus.Text = string.Format("正在下载商品({0}/{1})...", this.pbDownload.Value, this.totalCount);
        }

        private void ShowFailed(string productName, string reason)
        {
            // A failed product also advances the bar, so the bar reaches the total once every row
            // has reported success or failure.
            this.lvFailed.Items.Add(new ListViewItem(new string[] { productName, reason }));
            this.StepProgress();
        }

        private void ShowFinished(int numberFailed)
        {
            this.downloading = false;
            // Successes are derived, not counted; for example, 25 rows with 3 failures reads 22
            // succeeded and 3 failed.
            this.lblStatus.Text = string.Format("下载完成，共{0}个商品，成功{1}个，失败{2}个", this.totalCount, this.totalCount - numberFailed, numberFailed);
            // After the buttons come back, the owner's product grid is reloaded so it shows what
            // was just stored.
            this.btnDownload.Enabled = true;
            this.btnClose.Enabled = true;
            ((MainForm)this.Owner).LoadProducts();
        }
    }
}
