/*
 * Exports the product rows handed to the constructor as a mall data file. The constructor only
 * stores the shop name and rows. The Load handler looks up the shop and closes the dialog if it is
 * missing; otherwise it copies the rows into the list view and the id list. Export asks for a
 * folder, derives the .mdb file, images folder and note file names in it, saves and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lanvoza.Assistant.Logic;
using Lanvoza.Assistant.Common;

namespace Lanvoza.Assistant
{
    /// <summary>
    /// Cancel closes the dialog through its DialogResult with no handler of its own; Export runs
    /// btnExport_Click, which closes the dialog itself.
    /// </summary>
    public class ToLanvozaForm : Form
    {
        private IContainer components;
        private GroupBox groupBox1;
        private Button btnExport;
        private Button btnCancel;
        private ListView lvProducts;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader1;
        private FolderBrowserDialog exportFolderBrowser;

        /// <summary>
        /// Used both for the shop lookup on load and for the save.
        /// </summary>
        private string currentShopname;
        /// <summary>
        /// Only checked for null on load.
        /// </summary>
        private ShopInfo shop;
        /// <summary>
        /// Kept as handed in and only read when LoadProductList runs.
        /// </summary>
        private IList<DataGridViewRow> selectedRows;
        /// <summary>
        /// Product ids in the same order as the selected rows; filled on load and read at export.
        /// </summary>
        private IList<int> productList;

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
            groupBox1 = new System.Windows.Forms.GroupBox();
            lvProducts = new System.Windows.Forms.ListView();
            columnHeader4 = new System.Windows.Forms.ColumnHeader();
            columnHeader5 = new System.Windows.Forms.ColumnHeader();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            btnExport = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            exportFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.lvProducts);
            groupBox1.Location = new System.Drawing.Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(578, 266);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "导出的商品";
            // 
            // lvProducts
            // 
            lvProducts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader1});
            lvProducts.GridLines = true;
            lvProducts.Location = new System.Drawing.Point(16, 20);
            lvProducts.MultiSelect = false;
            lvProducts.Name = "lvProducts";
            lvProducts.Size = new System.Drawing.Size(545, 231);
            lvProducts.TabIndex = 12;
            lvProducts.UseCompatibleStateImageBehavior = false;
            lvProducts.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            columnHeader4.Text = "商品编号";
            columnHeader4.Width = 63;
            // 
            // columnHeader5
            // 
            columnHeader5.Text = "商品名称";
            columnHeader5.Width = 312;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "商品价格";
            columnHeader1.Width = 83;
            // 
            // btnExport
            // 
            btnExport.Location = new System.Drawing.Point(423, 288);
            btnExport.Name = "btnExport";
            btnExport.Size = new System.Drawing.Size(75, 23);
            btnExport.TabIndex = 1;
            btnExport.Text = "导出(&E)";
            btnExport.UseVisualStyleBackColor = true;
            btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(515, 288);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "取消(&C)";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // ToLanvozaForm
            // 
            AcceptButton = btnExport;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(602, 320);
            Controls.Add(btnCancel);
            Controls.Add(btnExport);
            Controls.Add(groupBox1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ToLanvozaForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "导出到商城MDB文件";
            Load += new System.EventHandler(this.ToLanvozaForm_Load);
            groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The rows are not read until Load runs, so the caller's list must still hold them when
        /// the form is shown.
        /// </summary>
        public ToLanvozaForm(string shopName, IList<DataGridViewRow> selectedRows)
        {
            // Controls are built first, so they exist before the Load handler fills them.
            InitializeComponent();
            currentShopname = shopName;
            this.selectedRows = selectedRows;
        }

        private void ToLanvozaForm_Load(object sender, EventArgs e)
        {
            this.shop = LocalHelper.GetShopInfo(this.currentShopname);
            if (this.shop == null)
            {
                MessageBox.Show("当前店铺不存在或已被删除，导出窗口将自动关闭!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Returning here skips LoadProductList, so the list view stays empty and
                // productList stays null while the form closes.
                this.Close();
                return;
            }

            LoadProductList();
        }

        private void LoadProductList()
        {
            this.productList = new List<int>();
            foreach (DataGridViewRow row in this.selectedRows)
            {
                // Each row needs non-null values in its colProductId, colProductName and
                // colSalePrice cells, because all three are turned into text.
                ListViewItem item = new ListViewItem(new string[] {
                    row.Cells["colProductId"].Value.ToString(),
                    row.Cells["colProductName"].Value.ToString(),
                    row.Cells["colSalePrice"].Value.ToString()
                });
                // Convert.ToInt32 takes a number or numeric text, so a cell holding "15" gives 15.
                item.Tag = Convert.ToInt32(row.Cells["colProductId"].Value);
                this.lvProducts.Items.Add(item);
                // Ids are added in row order, so they match the list view item by item.
                this.productList.Add(Convert.ToInt32(row.Cells["colProductId"].Value));
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Cancelling the folder prompt returns and leaves the dialog open.
            if (this.exportFolderBrowser.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Read once, so every part of the file name comes from the same moment.
            DateTime now = DateTime.Now;
            string folderName = this.exportFolderBrowser.SelectedPath;
            // The parts have no zero padding and run straight together, so month 3 appears as "3",
            // not "03"; the path is joined to the chosen folder with '/'.
            string dataFilePath = folderName + string.Format("/sc{0}{1}{2}{3}{4}{5}.mdb", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            // The images folder and the note file have fixed names, unlike the time-stamped data
            // file.
            string imageFolderPath = folderName + "/images";
            string descFilePath = folderName + "/说明.txt";

            ShopHelper.SaveToLanvozaMDB(this.currentShopname, this.productList, folderName, dataFilePath, imageFolderPath, descFilePath);
            // Closes once the save call returns; nothing from the save is checked here.
            this.Close();
        }
    }
}
