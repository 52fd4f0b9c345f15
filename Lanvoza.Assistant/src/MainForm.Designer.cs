namespace Lanvoza.Assistant
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shopMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.createShopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.updateDataButton = new System.Windows.Forms.ToolStripButton();
            this.downloadButton = new System.Windows.Forms.ToolStripButton();
            this.uploadButton = new System.Windows.Forms.ToolStripButton();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.importButton = new System.Windows.Forms.ToolStripSplitButton();
            this.fromLanvozaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromTaobaoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromPaipaiMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromEbayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportButton = new System.Windows.Forms.ToolStripSplitButton();
            this.toLanvozaStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toTaobaoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toPaipaiMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toEbayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolSelectProduct = new System.Windows.Forms.ToolStripButton();
            this.addProduct = new System.Windows.Forms.ToolStripButton();
            this.toolUpdateProducts = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStock = new System.Windows.Forms.ToolStripMenuItem();
            this.toolCostPrice = new System.Windows.Forms.ToolStripMenuItem();
            this.toolMarketPrice = new System.Windows.Forms.ToolStripMenuItem();
            this.toolSalePrice = new System.Windows.Forms.ToolStripMenuItem();
            this.toolWeight = new System.Windows.Forms.ToolStripMenuItem();
            this.toolCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolUpselling = new System.Windows.Forms.ToolStripMenuItem();
            this.toolLatest = new System.Windows.Forms.ToolStripMenuItem();
            this.toolHotsale = new System.Windows.Forms.ToolStripMenuItem();
            this.toolRecommended = new System.Windows.Forms.ToolStripMenuItem();
            this.toolSpecialOffer = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteButton = new System.Windows.Forms.ToolStripSplitButton();
            this.deleteJustProductMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.productAndImageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllButton = new System.Windows.Forms.ToolStripButton();
            this.uncheckButton = new System.Windows.Forms.ToolStripButton();
            this.tvCategories = new System.Windows.Forms.TreeView();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dgProducts = new System.Windows.Forms.DataGridView();
            this.colCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colProductId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSKU = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProductName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProductType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAuctionType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCostPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSalePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgProducts)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.shopMenu,
            this.helpMenu});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(821, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "MenuStrip";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileMenu.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(59, 20);
            this.fileMenu.Text = "文件(&F)";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.exitToolStripMenuItem.Text = "退出(&X)";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolsStripMenuItem_Click);
            // 
            // shopMenu
            // 
            this.shopMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createShopMenuItem});
            this.shopMenu.Name = "shopMenu";
            this.shopMenu.Size = new System.Drawing.Size(59, 20);
            this.shopMenu.Text = "店铺(&S)";
            // 
            // createShopMenuItem
            // 
            this.createShopMenuItem.Name = "createShopMenuItem";
            this.createShopMenuItem.Size = new System.Drawing.Size(136, 22);
            this.createShopMenuItem.Text = "添加店铺(&N)";
            this.createShopMenuItem.Click += new System.EventHandler(this.createShopMenuItem_Click);
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpMenu.Name = "helpMenu";
            this.helpMenu.Size = new System.Drawing.Size(59, 20);
            this.helpMenu.Text = "帮助(&H)";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.aboutToolStripMenuItem.Text = "关于(&A) ...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 474);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(821, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(29, 17);
            this.toolStripStatusLabel.Text = "状态";
            // 
            // updateDataButton
            // 
            this.updateDataButton.Image = ((System.Drawing.Image)(resources.GetObject("updateDataButton.Image")));
            this.updateDataButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.updateDataButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.updateDataButton.Name = "updateDataButton";
            this.updateDataButton.Size = new System.Drawing.Size(57, 50);
            this.updateDataButton.Text = "更新数据";
            this.updateDataButton.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.updateDataButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.updateDataButton.ToolTipText = "从Internet上将您的店铺资料更新到本地";
            this.updateDataButton.Click += new System.EventHandler(this.updateDataButton_Click);
            // 
            // downloadButton
            // 
            this.downloadButton.Image = ((System.Drawing.Image)(resources.GetObject("downloadButton.Image")));
            this.downloadButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.downloadButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.downloadButton.Name = "downloadButton";
            this.downloadButton.Size = new System.Drawing.Size(57, 50);
            this.downloadButton.Text = "下载商品";
            this.downloadButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.downloadButton.Click += new System.EventHandler(this.downloadButton_Click);
            // 
            // uploadButton
            // 
            this.uploadButton.Image = ((System.Drawing.Image)(resources.GetObject("uploadButton.Image")));
            this.uploadButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.uploadButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.uploadButton.Name = "uploadButton";
            this.uploadButton.Size = new System.Drawing.Size(57, 50);
            this.uploadButton.Text = "上传商品";
            this.uploadButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.uploadButton.Click += new System.EventHandler(this.uploadButton_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateDataButton,
            this.toolStripSeparator1,
            this.downloadButton,
            this.uploadButton,
            this.toolStripSeparator2,
            this.importButton,
            this.exportButton,
            this.toolStripSeparator3,
            this.toolSelectProduct,
            this.addProduct,
            this.toolUpdateProducts,
            this.deleteButton,
            this.toolStripSeparator4,
            this.selectAllButton,
            this.uncheckButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(821, 53);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "ToolStrip";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 53);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 53);
            // 
            // importButton
            // 
            this.importButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fromLanvozaMenuItem,
            this.fromTaobaoMenuItem,
            this.fromPaipaiMenuItem,
            this.fromEbayMenuItem});
            this.importButton.Image = ((System.Drawing.Image)(resources.GetObject("importButton.Image")));
            this.importButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.importButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(46, 50);
            this.importButton.Text = "导入";
            this.importButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // fromLanvozaMenuItem
            // 
            this.fromLanvozaMenuItem.Name = "fromLanvozaMenuItem";
            this.fromLanvozaMenuItem.Size = new System.Drawing.Size(142, 22);
            this.fromLanvozaMenuItem.Text = "从Hishop商城";
            this.fromLanvozaMenuItem.Click += new System.EventHandler(this.fromLanvozaMenuItem_Click);
            // 
            // fromTaobaoMenuItem
            // 
            this.fromTaobaoMenuItem.Name = "fromTaobaoMenuItem";
            this.fromTaobaoMenuItem.Size = new System.Drawing.Size(142, 22);
            this.fromTaobaoMenuItem.Text = "从淘宝";
            this.fromTaobaoMenuItem.Click += new System.EventHandler(this.fromTaobaoMenuItem_Click);
            // 
            // fromPaipaiMenuItem
            // 
            this.fromPaipaiMenuItem.Name = "fromPaipaiMenuItem";
            this.fromPaipaiMenuItem.Size = new System.Drawing.Size(142, 22);
            this.fromPaipaiMenuItem.Text = "从拍拍";
            this.fromPaipaiMenuItem.Click += new System.EventHandler(this.fromPaipaiMenuItem_Click);
            // 
            // fromEbayMenuItem
            // 
            this.fromEbayMenuItem.Name = "fromEbayMenuItem";
            this.fromEbayMenuItem.Size = new System.Drawing.Size(142, 22);
            this.fromEbayMenuItem.Text = "从易趣";
            this.fromEbayMenuItem.Click += new System.EventHandler(this.fromEbayMenuItem_Click);
            // 
            // exportButton
            // 
            this.exportButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toLanvozaStripMenuItem,
            this.toTaobaoMenuItem,
            this.toPaipaiMenuItem,
            this.toEbayMenuItem});
            this.exportButton.Image = ((System.Drawing.Image)(resources.GetObject("exportButton.Image")));
            this.exportButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(46, 50);
            this.exportButton.Text = "导出";
            this.exportButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toLanvozaStripMenuItem
            // 
            this.toLanvozaStripMenuItem.Name = "toLanvozaStripMenuItem";
            this.toLanvozaStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.toLanvozaStripMenuItem.Text = "到Hishop商城";
            this.toLanvozaStripMenuItem.Click += new System.EventHandler(this.toLanvozaStripMenuItem_Click);
            // 
            // toTaobaoMenuItem
            // 
            this.toTaobaoMenuItem.Name = "toTaobaoMenuItem";
            this.toTaobaoMenuItem.Size = new System.Drawing.Size(142, 22);
            this.toTaobaoMenuItem.Text = "到淘宝";
            this.toTaobaoMenuItem.Click += new System.EventHandler(this.toTaobaoMenuItem_Click);
            // 
            // toPaipaiMenuItem
            // 
            this.toPaipaiMenuItem.Name = "toPaipaiMenuItem";
            this.toPaipaiMenuItem.Size = new System.Drawing.Size(142, 22);
            this.toPaipaiMenuItem.Text = "到拍拍";
            this.toPaipaiMenuItem.Click += new System.EventHandler(this.toPaipaiMenuItem_Click);
            // 
            // toEbayMenuItem
            // 
            this.toEbayMenuItem.Name = "toEbayMenuItem";
            this.toEbayMenuItem.Size = new System.Drawing.Size(142, 22);
            this.toEbayMenuItem.Text = "到易趣";
            this.toEbayMenuItem.Click += new System.EventHandler(this.toEbayMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 53);
            // 
            // toolSelectProduct
            // 
            this.toolSelectProduct.Image = ((System.Drawing.Image)(resources.GetObject("toolSelectProduct.Image")));
            this.toolSelectProduct.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolSelectProduct.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolSelectProduct.Name = "toolSelectProduct";
            this.toolSelectProduct.Size = new System.Drawing.Size(61, 50);
            this.toolSelectProduct.Click += new System.EventHandler(this.toolSelectProduct_Click);
            // 
            // addProduct
            // 
            this.addProduct.Image = ((System.Drawing.Image)(resources.GetObject("addProduct.Image")));
            this.addProduct.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.addProduct.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addProduct.Name = "addProduct";
            this.addProduct.Size = new System.Drawing.Size(61, 50);
            this.addProduct.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.addProduct.Click += new System.EventHandler(this.addProduct_Click);
            // 
            // toolUpdateProducts
            // 
            this.toolUpdateProducts.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStock,
            this.toolCostPrice,
            this.toolMarketPrice,
            this.toolSalePrice,
            this.toolWeight,
            this.toolCategory,
            this.toolUpselling,
            this.toolLatest,
            this.toolHotsale,
            this.toolRecommended,
            this.toolSpecialOffer});
            this.toolUpdateProducts.Image = ((System.Drawing.Image)(resources.GetObject("toolUpdateProducts.Image")));
            this.toolUpdateProducts.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolUpdateProducts.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolUpdateProducts.Name = "toolUpdateProducts";
            this.toolUpdateProducts.Size = new System.Drawing.Size(70, 50);
            // 
            // toolStock
            // 
            this.toolStock.Name = "toolStock";
            this.toolStock.Size = new System.Drawing.Size(118, 22);
            this.toolStock.Text = "库存";
            this.toolStock.Click += new System.EventHandler(this.toolStock_Click);
            // 
            // toolCostPrice
            // 
            this.toolCostPrice.Name = "toolCostPrice";
            this.toolCostPrice.Size = new System.Drawing.Size(118, 22);
            this.toolCostPrice.Text = "成本价";
            this.toolCostPrice.Click += new System.EventHandler(this.toolCostPrice_Click);
            // 
            // toolMarketPrice
            // 
            this.toolMarketPrice.Name = "toolMarketPrice";
            this.toolMarketPrice.Size = new System.Drawing.Size(118, 22);
            this.toolMarketPrice.Text = "市场价";
            this.toolMarketPrice.Click += new System.EventHandler(this.toolMarketPrice_Click);
            // 
            // toolSalePrice
            // 
            this.toolSalePrice.Name = "toolSalePrice";
            this.toolSalePrice.Size = new System.Drawing.Size(118, 22);
            this.toolSalePrice.Text = "一口价";
            this.toolSalePrice.Click += new System.EventHandler(this.toolSalePrice_Click);
            // 
            // toolWeight
            // 
            this.toolWeight.Name = "toolWeight";
            this.toolWeight.Size = new System.Drawing.Size(118, 22);
            this.toolWeight.Text = "重量";
            this.toolWeight.Click += new System.EventHandler(this.toolWeight_Click);
            // 
            // toolCategory
            // 
            this.toolCategory.Name = "toolCategory";
            this.toolCategory.Size = new System.Drawing.Size(118, 22);
            this.toolCategory.Text = "商品分类";
            this.toolCategory.Click += new System.EventHandler(this.toolCategory_Click);
            // 
            // toolUpselling
            // 
            this.toolUpselling.Name = "toolUpselling";
            this.toolUpselling.Size = new System.Drawing.Size(118, 22);
            this.toolUpselling.Text = "是否销售";
            this.toolUpselling.Click += new System.EventHandler(this.toolUpselling_Click);
            // 
            // toolLatest
            // 
            this.toolLatest.Name = "toolLatest";
            this.toolLatest.Size = new System.Drawing.Size(118, 22);
            this.toolLatest.Text = "是否最新";
            this.toolLatest.Click += new System.EventHandler(this.toolLatest_Click);
            // 
            // toolHotsale
            // 
            this.toolHotsale.Name = "toolHotsale";
            this.toolHotsale.Size = new System.Drawing.Size(118, 22);
            this.toolHotsale.Text = "是否热卖";
            this.toolHotsale.Click += new System.EventHandler(this.toolHotsale_Click);
            // 
            // toolRecommended
            // 
            this.toolRecommended.Name = "toolRecommended";
            this.toolRecommended.Size = new System.Drawing.Size(118, 22);
            this.toolRecommended.Text = "是否推荐";
            this.toolRecommended.Click += new System.EventHandler(this.toolRecommended_Click);
            // 
            // toolSpecialOffer
            // 
            this.toolSpecialOffer.Name = "toolSpecialOffer";
            this.toolSpecialOffer.Size = new System.Drawing.Size(118, 22);
            this.toolSpecialOffer.Text = "是否特价";
            this.toolSpecialOffer.Click += new System.EventHandler(this.toolSpecialOffer_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteJustProductMenuItem,
            this.productAndImageMenuItem});
            this.deleteButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteButton.Image")));
            this.deleteButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.deleteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(51, 50);
            this.deleteButton.Text = "删 除";
            this.deleteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // deleteJustProductMenuItem
            // 
            this.deleteJustProductMenuItem.Name = "deleteJustProductMenuItem";
            this.deleteJustProductMenuItem.Size = new System.Drawing.Size(154, 22);
            this.deleteJustProductMenuItem.Text = "仅删除商品";
            this.deleteJustProductMenuItem.Click += new System.EventHandler(this.deleteJustProductMenuItem_Click);
            // 
            // productAndImageMenuItem
            // 
            this.productAndImageMenuItem.Name = "productAndImageMenuItem";
            this.productAndImageMenuItem.Size = new System.Drawing.Size(154, 22);
            this.productAndImageMenuItem.Text = "删除商品及图片";
            this.productAndImageMenuItem.Click += new System.EventHandler(this.productAndImageMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 53);
            // 
            // selectAllButton
            // 
            this.selectAllButton.Image = ((System.Drawing.Image)(resources.GetObject("selectAllButton.Image")));
            this.selectAllButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.selectAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectAllButton.Name = "selectAllButton";
            this.selectAllButton.Size = new System.Drawing.Size(39, 50);
            this.selectAllButton.Text = "全 选";
            this.selectAllButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.selectAllButton.Click += new System.EventHandler(this.selectAllButton_Click);
            // 
            // uncheckButton
            // 
            this.uncheckButton.Image = ((System.Drawing.Image)(resources.GetObject("uncheckButton.Image")));
            this.uncheckButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.uncheckButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.uncheckButton.Name = "uncheckButton";
            this.uncheckButton.Size = new System.Drawing.Size(39, 50);
            this.uncheckButton.Text = "反 选";
            this.uncheckButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.uncheckButton.Click += new System.EventHandler(this.uncheckButton_Click);
            // 
            // tvCategories
            // 
            this.tvCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvCategories.Location = new System.Drawing.Point(0, 0);
            this.tvCategories.Name = "tvCategories";
            this.tvCategories.Size = new System.Drawing.Size(238, 393);
            this.tvCategories.TabIndex = 0;
            this.tvCategories.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvCategories_NodeMouseClick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 77);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tvCategories);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dgProducts);
            this.splitContainer1.Size = new System.Drawing.Size(821, 397);
            this.splitContainer1.SplitterDistance = 242;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 4;
            // 
            // dgProducts
            // 
            this.dgProducts.AllowUserToAddRows = false;
            this.dgProducts.AllowUserToDeleteRows = false;
            this.dgProducts.AllowUserToOrderColumns = true;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.dgProducts.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgProducts.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dgProducts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgProducts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCheck,
            this.colProductId,
            this.colSKU,
            this.colProductName,
            this.colProductType,
            this.colAuctionType,
            this.colCategory,
            this.colCostPrice,
            this.colMarketPrice,
            this.colSalePrice});
            this.dgProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgProducts.Location = new System.Drawing.Point(0, 0);
            this.dgProducts.Name = "dgProducts";
            this.dgProducts.RowHeadersVisible = false;
            this.dgProducts.RowHeadersWidth = 4;
            this.dgProducts.RowTemplate.Height = 20;
            this.dgProducts.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgProducts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgProducts.Size = new System.Drawing.Size(574, 393);
            this.dgProducts.TabIndex = 0;
            this.dgProducts.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgProducts_CellMouseUp);
            this.dgProducts.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgProducts_CellDoubleClick);
            this.dgProducts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgProducts_MouseUp);
            this.dgProducts.Paint += new System.Windows.Forms.PaintEventHandler(this.dgProducts_Paint);
            this.dgProducts.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgProducts_CellContentClick);
            // 
            // colCheck
            // 
            this.colCheck.FalseValue = "0";
            this.colCheck.HeaderText = "";
            this.colCheck.Name = "colCheck";
            this.colCheck.ReadOnly = true;
            this.colCheck.TrueValue = "1";
            this.colCheck.Width = 25;
            // 
            // colProductId
            // 
            this.colProductId.DataPropertyName = "ProductId";
            this.colProductId.HeaderText = "商品编号";
            this.colProductId.Name = "colProductId";
            this.colProductId.ReadOnly = true;
            this.colProductId.Width = 80;
            // 
            // colSKU
            // 
            this.colSKU.DataPropertyName = "SKU";
            this.colSKU.HeaderText = "库存编号";
            this.colSKU.Name = "colSKU";
            this.colSKU.ReadOnly = true;
            this.colSKU.Width = 80;
            // 
            // colProductName
            // 
            this.colProductName.DataPropertyName = "ProductName";
            this.colProductName.HeaderText = "商品名称";
            this.colProductName.Name = "colProductName";
            this.colProductName.ReadOnly = true;
            // 
            // colProductType
            // 
            this.colProductType.DataPropertyName = "ProductTypeName";
            this.colProductType.HeaderText = "商品类型";
            this.colProductType.Name = "colProductType";
            this.colProductType.ReadOnly = true;
            // 
            // colAuctionType
            // 
            this.colAuctionType.DataPropertyName = "AuctionTypeName";
            this.colAuctionType.HeaderText = "发布方式";
            this.colAuctionType.Name = "colAuctionType";
            this.colAuctionType.ReadOnly = true;
            // 
            // colCategory
            // 
            this.colCategory.DataPropertyName = "FullCategoryName";
            this.colCategory.HeaderText = "所属分类";
            this.colCategory.Name = "colCategory";
            this.colCategory.ReadOnly = true;
            // 
            // colCostPrice
            // 
            this.colCostPrice.DataPropertyName = "CostPrice";
            this.colCostPrice.HeaderText = "成本价";
            this.colCostPrice.Name = "colCostPrice";
            this.colCostPrice.ReadOnly = true;
            // 
            // colMarketPrice
            // 
            this.colMarketPrice.DataPropertyName = "MarketPrice";
            this.colMarketPrice.HeaderText = "市场价";
            this.colMarketPrice.Name = "colMarketPrice";
            this.colMarketPrice.ReadOnly = true;
            // 
            // colSalePrice
            // 
            this.colSalePrice.DataPropertyName = "SalePrice";
            this.colSalePrice.HeaderText = "销售价";
            this.colSalePrice.Name = "colSalePrice";
            this.colSalePrice.ReadOnly = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(821, 496);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Hishop助理";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgProducts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem shopMenu;
        private System.Windows.Forms.ToolStripMenuItem createShopMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpMenu;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripButton updateDataButton;
        private System.Windows.Forms.ToolStripButton downloadButton;
        private System.Windows.Forms.ToolStripButton uploadButton;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSplitButton importButton;
        private System.Windows.Forms.ToolStripMenuItem fromLanvozaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fromTaobaoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fromPaipaiMenuItem;
        private System.Windows.Forms.ToolStripSplitButton exportButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem fromEbayMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toLanvozaStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toTaobaoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toPaipaiMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toEbayMenuItem;
        private System.Windows.Forms.TreeView tvCategories;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dgProducts;
        private System.Windows.Forms.ToolStripSplitButton deleteButton;
        private System.Windows.Forms.ToolStripMenuItem deleteJustProductMenuItem;
        private System.Windows.Forms.ToolStripMenuItem productAndImageMenuItem;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProductId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSKU;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProductName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProductType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAuctionType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCategory;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCostPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSalePrice;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton selectAllButton;
        private System.Windows.Forms.ToolStripButton uncheckButton;
        private System.Windows.Forms.ToolStripButton addProduct;
        private System.Windows.Forms.ToolStripDropDownButton toolUpdateProducts;
        private System.Windows.Forms.ToolStripButton toolSelectProduct;
        private System.Windows.Forms.ToolStripMenuItem toolStock;
        private System.Windows.Forms.ToolStripMenuItem toolCostPrice;
        private System.Windows.Forms.ToolStripMenuItem toolMarketPrice;
        private System.Windows.Forms.ToolStripMenuItem toolSalePrice;
        private System.Windows.Forms.ToolStripMenuItem toolWeight;
        private System.Windows.Forms.ToolStripMenuItem toolCategory;
        private System.Windows.Forms.ToolStripMenuItem toolUpselling;
        private System.Windows.Forms.ToolStripMenuItem toolLatest;
        private System.Windows.Forms.ToolStripMenuItem toolHotsale;
        private System.Windows.Forms.ToolStripMenuItem toolRecommended;
        private System.Windows.Forms.ToolStripMenuItem toolSpecialOffer;
    }
}
