/*
 * Shows a two-tab form for entering one product of the shop whose name the constructor receives,
 * then saves that product through ShopHelper. On load, the description tab's embedded browser
 * opens a local editor page, the form is handed to that page as its script object, the item number
 * box gets a default value, and the category list is filled for the shop. Saving runs the checks
 * in a fixed order and stops at the first failure, rejects an item number the shop already has,
 * and builds a ProductInfo from the controls. The chosen image path travels in
 * pictureProduct.ImageLocation, and the rich description is read back from the editor page by
 * script. On success, the owning MainForm reloads its product list and this form closes.
 */
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Lanvoza.Assistant
{
    /// <summary>
    /// 添加商品窗体
    /// </summary>
    [ComVisible(true)]
    public class AddProductForm : Form
    {
        private IContainer components;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private GroupBox groupBox4;
        /// <summary>
        /// Shows the chosen image; its ImageLocation is the only place the image path is kept, and
        /// btnSave_Click copies it into the product.
        /// </summary>
        protected PictureBox pictureProduct;
        private Button btnDeleteImage;
        private Button btnOpenDialog;
        private GroupBox groupBox3;
        protected CheckBox chkSpecialOffer;
        protected CheckBox chkRecommended;
        protected CheckBox chkHotsale;
        protected CheckBox chkLatest;
        private Label label17;
        protected RadioButton radNoUpselling;
        protected RadioButton radUpselling;
        private Label label13;
        protected TextBox txtMeta_Keywords;
        private Label label14;
        protected TextBox txtMeta_Description;
        private Label label15;
        protected TextBox txtTitle;
        private Label label16;
        protected TextBox txtUnit;
        private Label label10;
        private GroupBox groupBox2;
        protected TextBox txtSalePrice;
        private Label label6;
        protected TextBox txtMarketPrice;
        private Label label7;
        protected TextBox txtCostPrice;
        private Label label8;
        private GroupBox groupBox1;
        protected TextBox txtWeight;
        private Label label12;
        protected TextBox txtQuantityLimit;
        private Label label4;
        protected TextBox txtStock;
        private Label label3;
        protected TextBox txtSKU;
        private Label label2;
        protected TextBox txtProductName;
        private Label label1;
        private TabPage tabPage2;
        private OpenFileDialog openImageDialog;
        private GroupBox groupBox6;
        private GroupBox groupBox5;
        protected TextBox txtShortDescription;
        private Button btnSave;
        /// <summary>
        /// Filled by LoadCategories; btnSave_Click reads SelectedIndex and SelectedValue from it to
        /// decide the category.
        /// </summary>
        protected ComboBox dropCategories;
        private Label label11;
        /// <summary>
        /// Hosts the editor page; btnSave_Click reads the long description from it through a script
        /// call rather than from a text box.
        /// </summary>
        protected WebBrowser webBrowserProductDescription;
        private Button btnCancel;

        /// <summary>
        /// 店铺名称
        /// </summary>
        protected string currentShopname;

        /// <summary>
        /// 原货号: the edited product's own item number, which the duplicate check skips; null
        /// when adding.
        /// </summary>
        protected string originalSKU;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="shopName">店铺名称</param>
        public AddProductForm(string shopName)
        {
            this.InitializeComponent();
            // Kept for the form's lifetime; the category list, the duplicate item number check and
            // the final save all use this shop name.
            this.currentShopname = shopName;
            // Together with MaximumSize set in InitializeComponent, this keeps the form from being
            // maximised or widened past its fixed layout.
            base.MaximizeBox = false;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose, not when the finaliser
            // runs.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.groupBox4 = new GroupBox();
            this.pictureProduct = new PictureBox();
            this.btnDeleteImage = new Button();
            this.btnOpenDialog = new Button();
            this.groupBox3 = new GroupBox();
            this.chkSpecialOffer = new CheckBox();
            this.chkRecommended = new CheckBox();
            this.chkHotsale = new CheckBox();
            this.chkLatest = new CheckBox();
            this.label17 = new Label();
            this.radNoUpselling = new RadioButton();
            this.radUpselling = new RadioButton();
            this.label13 = new Label();
            this.txtMeta_Keywords = new TextBox();
            this.label14 = new Label();
            this.txtMeta_Description = new TextBox();
            this.label15 = new Label();
            this.txtTitle = new TextBox();
            this.label16 = new Label();
            this.txtUnit = new TextBox();
            this.label10 = new Label();
            this.groupBox2 = new GroupBox();
            this.txtSalePrice = new TextBox();
            this.label6 = new Label();
            this.txtMarketPrice = new TextBox();
            this.label7 = new Label();
            this.txtCostPrice = new TextBox();
            this.label8 = new Label();
            this.groupBox1 = new GroupBox();
            this.dropCategories = new ComboBox();
            this.label11 = new Label();
            this.txtWeight = new TextBox();
            this.label12 = new Label();
            this.txtQuantityLimit = new TextBox();
            this.label4 = new Label();
            this.txtStock = new TextBox();
            this.label3 = new Label();
            this.txtSKU = new TextBox();
            this.label2 = new Label();
            this.txtProductName = new TextBox();
            this.label1 = new Label();
            this.tabPage2 = new TabPage();
            this.groupBox6 = new GroupBox();
            this.webBrowserProductDescription = new WebBrowser();
            this.groupBox5 = new GroupBox();
            this.txtShortDescription = new TextBox();
            this.openImageDialog = new OpenFileDialog();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((ISupportInitialize)this.pictureProduct).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            base.SuspendLayout();
            // tabControl1
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new Point(0, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(702, 470);
            this.tabControl1.TabIndex = 0;
            // tabPage1
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(694, 445);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "基本信息";
            this.tabPage1.UseVisualStyleBackColor = true;
            // groupBox4
            this.groupBox4.Controls.Add(this.pictureProduct);
            this.groupBox4.Controls.Add(this.btnDeleteImage);
            this.groupBox4.Controls.Add(this.btnOpenDialog);
            this.groupBox4.Location = new Point(363, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(327, 187);
            this.groupBox4.TabIndex = 7;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "商品图片";
            // pictureProduct
            this.pictureProduct.Location = new Point(42, 20);
            this.pictureProduct.Name = "pictureProduct";
            this.pictureProduct.Size = new Size(201, 161);
            this.pictureProduct.TabIndex = 2;
            this.pictureProduct.TabStop = false;
            // btnDeleteImage
            this.btnDeleteImage.Location = new Point(271, 114);
            this.btnDeleteImage.Name = "btnDeleteImage";
            this.btnDeleteImage.Size = new Size(34, 23);
            this.btnDeleteImage.TabIndex = 1;
            this.btnDeleteImage.Text = "X";
            this.btnDeleteImage.UseVisualStyleBackColor = true;
            this.btnDeleteImage.Click += new EventHandler(this.btnDeleteImage_Click);
            // btnOpenDialog
            this.btnOpenDialog.Location = new Point(271, 66);
            this.btnOpenDialog.Name = "btnOpenDialog";
            this.btnOpenDialog.Size = new Size(34, 23);
            this.btnOpenDialog.TabIndex = 0;
            this.btnOpenDialog.Text = "...";
            this.btnOpenDialog.UseVisualStyleBackColor = true;
            this.btnOpenDialog.Click += new EventHandler(this.btnOpenDialog_Click);
            // groupBox3
            this.groupBox3.Controls.Add(this.chkSpecialOffer);
            this.groupBox3.Controls.Add(this.chkRecommended);
            this.groupBox3.Controls.Add(this.chkHotsale);
            this.groupBox3.Controls.Add(this.chkLatest);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.radNoUpselling);
            this.groupBox3.Controls.Add(this.radUpselling);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.txtMeta_Keywords);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.txtMeta_Description);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.txtTitle);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.txtUnit);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Location = new Point(7, 293);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(684, 146);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "其它信息";
            // chkSpecialOffer
            this.chkSpecialOffer.AutoSize = true;
            this.chkSpecialOffer.Location = new Point(422, 120);
            this.chkSpecialOffer.Name = "chkSpecialOffer";
            this.chkSpecialOffer.Size = new Size(96, 16);
            this.chkSpecialOffer.TabIndex = 23;
            this.chkSpecialOffer.Text = "设为特价商品";
            this.chkSpecialOffer.UseVisualStyleBackColor = true;
            // chkRecommended
            this.chkRecommended.AutoSize = true;
            this.chkRecommended.Location = new Point(325, 120);
            this.chkRecommended.Name = "chkRecommended";
            this.chkRecommended.Size = new Size(96, 16);
            this.chkRecommended.TabIndex = 22;
            this.chkRecommended.Text = "设为推荐商品";
            this.chkRecommended.UseVisualStyleBackColor = true;
            // chkHotsale
            this.chkHotsale.AutoSize = true;
            this.chkHotsale.Location = new Point(223, 121);
            this.chkHotsale.Name = "chkHotsale";
            this.chkHotsale.Size = new Size(96, 16);
            this.chkHotsale.TabIndex = 21;
            this.chkHotsale.Text = "设为热卖商品";
            this.chkHotsale.UseVisualStyleBackColor = true;
            // chkLatest
            this.chkLatest.AutoSize = true;
            this.chkLatest.Location = new Point(121, 121);
            this.chkLatest.Name = "chkLatest";
            this.chkLatest.Size = new Size(96, 16);
            this.chkLatest.TabIndex = 20;
            this.chkLatest.Text = "设为最新商品";
            this.chkLatest.UseVisualStyleBackColor = true;
            // label17
            this.label17.AutoSize = true;
            this.label17.Location = new Point(48, 120);
            this.label17.Name = "label17";
            this.label17.Size = new Size(65, 12);
            this.label17.TabIndex = 19;
            this.label17.Text = "销售选项：";
            // radNoUpselling
            this.radNoUpselling.AutoSize = true;
            this.radNoUpselling.Location = new Point(549, 55);
            this.radNoUpselling.Name = "radNoUpselling";
            this.radNoUpselling.Size = new Size(71, 16);
            this.radNoUpselling.TabIndex = 18;
            this.radNoUpselling.TabStop = true;
            this.radNoUpselling.Text = "放入仓库";
            this.radNoUpselling.UseVisualStyleBackColor = true;
            // radUpselling
            this.radUpselling.AutoSize = true;
            this.radUpselling.Checked = true;
            this.radUpselling.Location = new Point(472, 55);
            this.radUpselling.Name = "radUpselling";
            this.radUpselling.Size = new Size(71, 16);
            this.radUpselling.TabIndex = 17;
            this.radUpselling.TabStop = true;
            this.radUpselling.Text = "立刻销售";
            this.radUpselling.UseVisualStyleBackColor = true;
            // label13
            this.label13.AutoSize = true;
            this.label13.Location = new Point(403, 56);
            this.label13.Name = "label13";
            this.label13.Size = new Size(65, 12);
            this.label13.TabIndex = 16;
            this.label13.Text = "保存以后：";
            // txtMeta_Keywords
            this.txtMeta_Keywords.Location = new Point(119, 81);
            this.txtMeta_Keywords.Name = "txtMeta_Keywords";
            this.txtMeta_Keywords.Size = new Size(195, 21);
            this.txtMeta_Keywords.TabIndex = 15;
            // label14
            this.label14.AutoSize = true;
            this.label14.Location = new Point(3, 84);
            this.label14.Name = "label14";
            this.label14.Size = new Size(113, 12);
            this.label14.TabIndex = 14;
            this.label14.Text = "详细页搜索关键字：";
            // txtMeta_Description
            this.txtMeta_Description.Location = new Point(118, 50);
            this.txtMeta_Description.Name = "txtMeta_Description";
            this.txtMeta_Description.Size = new Size(195, 21);
            this.txtMeta_Description.TabIndex = 13;
            // label15
            this.label15.AutoSize = true;
            this.label15.Location = new Point(42, 55);
            this.label15.Name = "label15";
            this.label15.Size = new Size(77, 12);
            this.label15.TabIndex = 12;
            this.label15.Text = "详细页描述：";
            // txtTitle
            this.txtTitle.Location = new Point(118, 23);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new Size(195, 21);
            this.txtTitle.TabIndex = 11;
            // label16
            this.label16.AutoSize = true;
            this.label16.Location = new Point(35, 26);
            this.label16.Name = "label16";
            this.label16.Size = new Size(77, 12);
            this.label16.TabIndex = 10;
            this.label16.Text = "详细页标题：";
            // txtUnit
            this.txtUnit.Location = new Point(472, 23);
            this.txtUnit.Name = "txtUnit";
            this.txtUnit.Size = new Size(195, 21);
            this.txtUnit.TabIndex = 12;
            // label10
            this.label10.AutoSize = true;
            this.label10.Location = new Point(408, 27);
            this.label10.Name = "label10";
            this.label10.Size = new Size(65, 12);
            this.label10.TabIndex = 4;
            this.label10.Text = "计量单位：";
            // groupBox2
            this.groupBox2.Controls.Add(this.txtSalePrice);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.txtMarketPrice);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.txtCostPrice);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Location = new Point(7, 205);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(684, 82);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "价格信息";
            // txtSalePrice
            this.txtSalePrice.Location = new Point(119, 52);
            this.txtSalePrice.Name = "txtSalePrice";
            this.txtSalePrice.Size = new Size(195, 21);
            this.txtSalePrice.TabIndex = 5;
            // label6
            this.label6.AutoSize = true;
            this.label6.Location = new Point(55, 56);
            this.label6.Name = "label6";
            this.label6.Size = new Size(53, 12);
            this.label6.TabIndex = 4;
            this.label6.Text = "一口价：";
            // txtMarketPrice
            this.txtMarketPrice.Location = new Point(467, 21);
            this.txtMarketPrice.Name = "txtMarketPrice";
            this.txtMarketPrice.Size = new Size(195, 21);
            this.txtMarketPrice.TabIndex = 3;
            // label7
            this.label7.AutoSize = true;
            this.label7.Location = new Point(415, 25);
            this.label7.Name = "label7";
            this.label7.Size = new Size(53, 12);
            this.label7.TabIndex = 2;
            this.label7.Text = "市场价：";
            // txtCostPrice
            this.txtCostPrice.Location = new Point(119, 25);
            this.txtCostPrice.Name = "txtCostPrice";
            this.txtCostPrice.Size = new Size(195, 21);
            this.txtCostPrice.TabIndex = 1;
            // label8
            this.label8.AutoSize = true;
            this.label8.Location = new Point(55, 29);
            this.label8.Name = "label8";
            this.label8.Size = new Size(53, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "成本价：";
            // groupBox1
            this.groupBox1.Controls.Add(this.dropCategories);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.txtWeight);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.txtQuantityLimit);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtStock);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtSKU);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtProductName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(6, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(335, 187);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基本信息";
            // dropCategories
            this.dropCategories.DisplayMember = "CategoryName";
            this.dropCategories.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropCategories.DropDownWidth = 270;
            this.dropCategories.FormattingEnabled = true;
            this.dropCategories.Location = new Point(118, 149);
            this.dropCategories.MaxDropDownItems = 15;
            this.dropCategories.Name = "dropCategories";
            this.dropCategories.Size = new Size(196, 20);
            this.dropCategories.TabIndex = 11;
            this.dropCategories.ValueMember = "CategoryId";
            // label11
            this.label11.AutoSize = true;
            this.label11.Location = new Point(49, 152);
            this.label11.Name = "label11";
            this.label11.Size = new Size(65, 12);
            this.label11.TabIndex = 10;
            this.label11.Text = "所属分类：";
            // txtWeight
            this.txtWeight.Location = new Point(119, 122);
            this.txtWeight.Name = "txtWeight";
            this.txtWeight.Size = new Size(195, 21);
            this.txtWeight.TabIndex = 9;
            // label12
            this.label12.AutoSize = true;
            this.label12.Location = new Point(76, 125);
            this.label12.Name = "label12";
            this.label12.Size = new Size(41, 12);
            this.label12.TabIndex = 8;
            this.label12.Text = "重量：";
            // txtQuantityLimit
            this.txtQuantityLimit.Location = new Point(119, 95);
            this.txtQuantityLimit.Name = "txtQuantityLimit";
            this.txtQuantityLimit.Size = new Size(195, 21);
            this.txtQuantityLimit.TabIndex = 7;
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new Point(-3, 98);
            this.label4.Name = "label4";
            this.label4.Size = new Size(125, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "每人次限制购买数量：";
            // txtStock
            this.txtStock.Location = new Point(118, 41);
            this.txtStock.Name = "txtStock";
            this.txtStock.Size = new Size(195, 21);
            this.txtStock.TabIndex = 2;
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new Point(57, 44);
            this.label3.Name = "label3";
            this.label3.Size = new Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "库存数量：";
            // txtSKU
            this.txtSKU.Location = new Point(119, 68);
            this.txtSKU.Name = "txtSKU";
            this.txtSKU.Size = new Size(195, 21);
            this.txtSKU.TabIndex = 3;
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new Point(79, 74);
            this.label2.Name = "label2";
            this.label2.Size = new Size(41, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "货号：";
            // txtProductName
            this.txtProductName.Location = new Point(118, 14);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.Size = new Size(195, 21);
            this.txtProductName.TabIndex = 1;
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new Point(57, 17);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "商品名称：";
            // tabPage2
            this.tabPage2.Controls.Add(this.groupBox6);
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Location = new Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(694, 445);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "描述信息";
            this.tabPage2.UseVisualStyleBackColor = true;
            // groupBox6
            this.groupBox6.Controls.Add(this.webBrowserProductDescription);
            this.groupBox6.Location = new Point(6, 130);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new Size(682, 309);
            this.groupBox6.TabIndex = 1;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "详细描述";
            // webBrowserProductDescription
            this.webBrowserProductDescription.Dock = DockStyle.Fill;
            this.webBrowserProductDescription.Location = new Point(3, 17);
            this.webBrowserProductDescription.MinimumSize = new Size(20, 20);
            this.webBrowserProductDescription.Name = "webBrowserProductDescription";
            this.webBrowserProductDescription.Size = new Size(676, 289);
            this.webBrowserProductDescription.TabIndex = 0;
            // groupBox5
            this.groupBox5.Controls.Add(this.txtShortDescription);
            this.groupBox5.Location = new Point(6, 6);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(685, 109);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "简单描述";
            // txtShortDescription
            this.txtShortDescription.Location = new Point(6, 20);
            this.txtShortDescription.Multiline = true;
            this.txtShortDescription.Name = "txtShortDescription";
            this.txtShortDescription.Size = new Size(673, 83);
            this.txtShortDescription.TabIndex = 0;
            // openImageDialog
            this.openImageDialog.FileName = "openImageDialog";
            // btnSave
            this.btnSave.Location = new Point(270, 488);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // btnCancel
            this.btnCancel.Location = new Point(380, 488);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // AddProductForm
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(705, 524);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnSave);
            base.Controls.Add(this.tabControl1);
            this.MaximumSize = new Size(713, 5390);
            base.Name = "AddProductForm";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "添加商品";
            base.Load += new EventHandler(this.AddProductForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((ISupportInitialize)this.pictureProduct).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">窗体加载事件</param>
        private void AddProductForm_Load(object sender, EventArgs e)
        {
            // The editor page must exist in an editor folder under the application's base
            // directory; Navigate returns before the page has loaded, and btnSave_Click later
            // depends on that page defining a GetContents script function.
            this.webBrowserProductDescription.Navigate(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "editor/editor.html");
            // Exposes this form to scripts in the editor page; WebBrowser accepts only a
            // COM-visible object here, which is why the class is marked ComVisible.
            this.webBrowserProductDescription.ObjectForScripting = this;
            Random random = new Random();
            // Default item number made from day, hour, minute and a random 0–99, joined without
            // padding. For example, day 5, 14:07 and a random 42 give "514742". The length varies,
            // and the user may overwrite it; the duplicate check on save still applies.
            this.txtSKU.Text = string.Format("{0}{1}{2}{3}", DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, random.Next(100));
            this.LoadCategories();
        }

        /// <summary>
        /// 加载商品分类
        /// </summary>
        private void LoadCategories()
        {
            // The second argument is passed along with the shop name. btnSave_Click ignores index
            // 0 and any value not above zero, so selecting the first entry leaves the product
            // without a category.
            this.dropCategories.DataSource = ShopHelper.GetCategoryDatasource(this.currentShopname, "无分类");
            // Set after DataSource, so the "Name" property is what the list shows, replacing the
            // "CategoryName" set in InitializeComponent.
            this.dropCategories.DisplayMember = "Name";
            this.dropCategories.ValueMember = "CategoryId";
        }

        /// <summary>
        /// 选择图片事件
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">选择图片事件</param>
        private void btnOpenDialog_Click(object sender, EventArgs e)
        {
            // The text before '|' is what the dialog shows; the part after it is the
            // semicolon-separated list of patterns that are actually matched.
            this.openImageDialog.Filter = "(*.jpg*.gif,*.bmp,*.jpeg,*.png,*.tif)|*.jpg;*.gif;*.bmp;*.jpeg;*.png;*.tif";
            DialogResult dialogResult = this.openImageDialog.ShowDialog();
            // Cancelling the dialog leaves any previously chosen image and path unchanged.
            if (dialogResult != DialogResult.OK)
            {
                return;
            }
            else
            {
                // The bitmap is used only for display; the path stored on the next line is what
                // gets saved.
                this.pictureProduct.Image = Image.FromFile(this.openImageDialog.FileName);
                this.pictureProduct.ImageLocation = this.openImageDialog.FileName;
                // Zoom scales the picture to fit the box while keeping its aspect ratio.
                this.pictureProduct.SizeMode = PictureBoxSizeMode.Zoom;
            }
        }

        /// <summary>
        /// 删除图片事件
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">删除图片事件</param>
        private void btnDeleteImage_Click(object sender, EventArgs e)
        {
            // Both are cleared, so a later save sends a null image path.
            this.pictureProduct.Image = null;
            this.pictureProduct.ImageLocation = null;
        }

        /// <summary>
        /// 保存商品事件
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">保存商品事件</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The order of checks is: required name, stock, item number and fixed price; then
            // whole numbers for stock, purchase limit and weight; then decimals for cost, market
            // and fixed price. The first failure shows its message and leaves the form open with
            // the input intact.
            if (string.IsNullOrEmpty(this.txtProductName.Text))
            {
                MessageBox.Show("请输入商品名称", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                if (string.IsNullOrEmpty(this.txtStock.Text))
                {
                    MessageBox.Show("请输入商品库存数量", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    if (string.IsNullOrEmpty(this.txtSKU.Text))
                    {
                        MessageBox.Show("请输入货号", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(this.txtSalePrice.Text))
                        {
                            MessageBox.Show("请输入一口价", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {
                            if (!Validator.CheckInt(this.txtStock.Text))
                            {
                                MessageBox.Show("库存量应输入整数", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            else
                            {
                                // The purchase limit, weight, cost price and market price are
                                // passed to the validator even when blank. The IsNullOrEmpty
                                // guards further down only decide whether each nullable property
                                // is set.
                                if (!Validator.CheckInt(this.txtQuantityLimit.Text))
                                {
                                    MessageBox.Show("每人每次限购数量应输入整数", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                }
                                else
                                {
                                    if (!Validator.CheckInt(this.txtWeight.Text))
                                    {
                                        MessageBox.Show("重量应输入整数", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    }
                                    else
                                    {
                                        if (!Validator.CheckDecimal(this.txtCostPrice.Text))
                                        {
                                            MessageBox.Show("成本价应输入实数数", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        }
                                        else
                                        {
                                            if (!Validator.CheckDecimal(this.txtMarketPrice.Text))
                                            {
                                                MessageBox.Show("市场价应输入实数数", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            }
                                            else
                                            {
                                                if (!Validator.CheckDecimal(this.txtSalePrice.Text))
                                                {
                                                    MessageBox.Show("一口价应输入实数数", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                }
                                                else
                                                {
                                                    // Fetched only after every field check has passed,
                                                    // so a database round trip happens only for
                                                    // otherwise valid input.
                                                    IList<string> skuList = ShopHelper.GetProductSKU(this.currentShopname);
                                                    for (int i = 0; i < skuList.Count; i++)
                                                    {
                                                        // Uses an exact, case-sensitive comparison against
                                                        // every item number of the shop but the edited
                                                        // product's own (originalSKU). For example,
                                                        // "514742" already present means a message is shown
                                                        // and the method returns before any product is
                                                        // built.
                                                        if (skuList[i] == this.txtSKU.Text && skuList[i] != this.originalSKU)
                                                        {
                                                            MessageBox.Show("货号不能和其他商品的货号相同", "修改商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                            return;
                                                        }
                                                    }
                                                    ProductInfo product = new ProductInfo();
                                                    product.ProductName = this.txtProductName.Text;
                                                    // Stock was required above, so this guard always
                                                    // passes at this point and Stock is always set.
                                                    if (!string.IsNullOrEmpty(this.txtStock.Text))
                                                    {
                                                        // Convert.ToInt32 parses with the current culture
                                                        // and throws on text it cannot parse, so it relies
                                                        // on the checks above.
                                                        product.Stock = Convert.ToInt32(this.txtStock.Text);
                                                    }
                                                    product.SKU = this.txtSKU.Text;
                                                    if (!string.IsNullOrEmpty(this.txtQuantityLimit.Text))
                                                    {
                                                        product.QuantityLimit = Convert.ToInt32(this.txtQuantityLimit.Text);
                                                    }
                                                    if (!string.IsNullOrEmpty(this.txtWeight.Text))
                                                    {
                                                        product.Weight = Convert.ToInt32(this.txtWeight.Text);
                                                    }
                                                    // Both conditions must hold: a non-first entry is
                                                    // selected and its value is positive. Otherwise
                                                    // CategoryId keeps its default.
                                                    if ((this.dropCategories.SelectedIndex > 0) && (Convert.ToInt32(this.dropCategories.SelectedValue) > 0))
                                                    {
                                                        product.CategoryId = Convert.ToInt32(this.dropCategories.SelectedValue);
                                                    }
                                                    // Null when no image was chosen or it was removed
                                                    // with the X button.
                                                    product.InFocusImageUrl = this.pictureProduct.ImageLocation;
                                                    if (!string.IsNullOrEmpty(this.txtCostPrice.Text))
                                                    {
                                                        product.CostPrice = Convert.ToDecimal(this.txtCostPrice.Text);
                                                    }
                                                    if (!string.IsNullOrEmpty(this.txtMarketPrice.Text))
                                                    {
                                                        product.MarketPrice = Convert.ToDecimal(this.txtMarketPrice.Text);
                                                    }
                                                    // SalePrice is not nullable and was required above,
                                                    // so it is converted unconditionally.
                                                    product.SalePrice = Convert.ToDecimal(this.txtSalePrice.Text);
                                                    product.Unit = this.txtUnit.Text;
                                                    product.Title = this.txtTitle.Text;
                                                    product.Meta_Description = this.txtMeta_Description.Text;
                                                    product.Meta_Keywords = this.txtMeta_Keywords.Text;
                                                    // radUpselling is checked by default, so a product
                                                    // goes on sale immediately unless "放入仓库" is chosen.
                                                    if (this.radUpselling.Checked)
                                                    {
                                                        product.Upselling = true;
                                                    }
                                                    else
                                                    {
                                                        product.Upselling = false;
                                                    }
                                                    // Each sale flag mirrors its checkbox directly;
                                                    // unchecked boxes store false rather than leaving
                                                    // the value unset.
                                                    if (this.chkHotsale.Checked)
                                                    {
                                                        product.Hotsale = true;
                                                    }
                                                    else
                                                    {
                                                        product.Hotsale = false;
                                                    }
                                                    if (this.chkLatest.Checked)
                                                    {
                                                        product.Latest = true;
                                                    }
                                                    else
                                                    {
                                                        product.Latest = false;
                                                    }
                                                    if (this.chkRecommended.Checked)
                                                    {
                                                        product.Recommended = true;
                                                    }
                                                    else
                                                    {
                                                        product.Recommended = false;
                                                    }
                                                    if (this.chkSpecialOffer.Checked)
                                                    {
                                                        product.SpecialOffer = true;
                                                    }
                                                    else
                                                    {
                                                        product.SpecialOffer = false;
                                                    }
                                                    product.ShortDescription = this.txtShortDescription.Text;
                                                    // Calls the editor page's GetContents function and
                                                    // stores its string form. This needs the page to
                                                    // have finished loading and to define that function.
                                                    product.Description = this.webBrowserProductDescription.Document.InvokeScript("GetContents").ToString();
                                                    // The time added is stored in UTC, not local time.
                                                    product.AddedDate = DateTime.UtcNow;
                                                    // Records that the product was created locally.
                                                    product.DataFrom = ProductFrom.Add;
                                                    // Only a true result closes the form. Base.Owner
                                                    // must be a MainForm, so the form has to be shown
                                                    // with a MainForm as its owner, or the cast fails.
                                                    if (this.SaveProduct(product))
                                                    {
                                                        MainForm mainForm = (MainForm)base.Owner;
                                                        mainForm.LoadProducts();
                                                        base.Close();
                                                    }
                                                    else
                                                    {
                                                        // On failure nothing is closed or cleared, so the
                                                        // user can press Save again with the same input.
                                                        MessageBox.Show("添加商品失败，请重试", "添加商品", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存商品: adds the product to the shop; EditProductForm updates its stored product instead.
        /// </summary>
        /// <param name="product">由窗体生成的商品</param>
        /// <returns>是否保存成功</returns>
        protected virtual bool SaveProduct(ProductInfo product)
        {
            return ShopHelper.AddProduct(this.currentShopname, product);
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">取消事件</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without any save; nothing entered is stored.
            base.Close();
        }
    }
}
