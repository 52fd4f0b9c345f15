/*
 * Imports a tab-separated product export into the named shop's catalogue through a modal dialog.
 * Everything happens in the Load handler. It checks that the shop exists, asks for the CSV file,
 * warns if no images folder sits beside it, fills the four drop-downs from ShopHelper and lists
 * each record's name and price. Clicking import reads the file a second time and builds one
 * ProductInfo per record from fixed column positions and the chosen options. It hands each product
 * to ShopHelper.AddProduct, then makes the owning MainForm reload its products.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using LumenWorks.Framework.IO.Csv;
using System.Data;

namespace Lanvoza.Assistant
{
    public class FromTaobaoForm : Form
    {
        /// <summary>
        /// Path chosen in the Load handler; LoadProducts and btnImport_Click both reopen the file
        /// from it, so neither works before Load has set it.
        /// </summary>
        private string csvFilename;
        private string currentShopname;
        private IContainer components;
        private Button btnCancel;
        private Button btnImport;
        private GroupBox groupBox2;
        private ComboBox dropSuppliers;
        private Label label3;
        private ComboBox dropBrandCategories;
        private Label label2;
        private ComboBox dropCategories;
        private Label label1;
        private GroupBox groupBox1;
        private ListView lvProducts;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader1;
        private Label label4;
        private ComboBox dropProductTypes;
        private CheckBox chkSpec;
        private CheckBox chkCommend;
        private CheckBox chkHot;
        private CheckBox chkNew;
        private CheckBox chkStock;
        private OpenFileDialog openCSVDialog;

        /// <summary>
        /// Only checked for null in the Load handler.
        /// </summary>
        private ShopInfo shop;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; Enter triggers import through AcceptButton, Escape returns Cancel
        /// through CancelButton, and the Load handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.btnImport = new Button();
            this.groupBox2 = new GroupBox();
            this.chkSpec = new CheckBox();
            this.chkCommend = new CheckBox();
            this.chkHot = new CheckBox();
            this.chkNew = new CheckBox();
            this.chkStock = new CheckBox();
            this.label4 = new Label();
            this.dropProductTypes = new ComboBox();
            this.dropSuppliers = new ComboBox();
            this.label3 = new Label();
            this.dropBrandCategories = new ComboBox();
            this.label2 = new Label();
            this.dropCategories = new ComboBox();
            this.label1 = new Label();
            this.groupBox1 = new GroupBox();
            this.lvProducts = new ListView();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader1 = new ColumnHeader();
            this.openCSVDialog = new OpenFileDialog();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(515, 539);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnImport.Location = new Point(423, 539);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(75, 23);
            this.btnImport.TabIndex = 6;
            this.btnImport.Text = "导入(&I)";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            this.groupBox2.Controls.Add(this.chkSpec);
            this.groupBox2.Controls.Add(this.chkCommend);
            this.groupBox2.Controls.Add(this.chkHot);
            this.groupBox2.Controls.Add(this.chkNew);
            this.groupBox2.Controls.Add(this.chkStock);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.dropProductTypes);
            this.groupBox2.Controls.Add(this.dropSuppliers);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.dropBrandCategories);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.dropCategories);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new Point(12, 389);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(578, 144);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "导入选项";
            this.chkSpec.AutoSize = true;
            this.chkSpec.Location = new Point(333, 120);
            this.chkSpec.Name = "chkSpec";
            this.chkSpec.Size = new Size(72, 16);
            this.chkSpec.TabIndex = 14;
            this.chkSpec.Text = "特价商品";
            this.chkSpec.UseVisualStyleBackColor = true;
            this.chkCommend.AutoSize = true;
            this.chkCommend.Location = new Point(227, 120);
            this.chkCommend.Name = "chkCommend";
            this.chkCommend.Size = new Size(72, 16);
            this.chkCommend.TabIndex = 13;
            this.chkCommend.Text = "推荐商品";
            this.chkCommend.UseVisualStyleBackColor = true;
            this.chkHot.AutoSize = true;
            this.chkHot.Location = new Point(119, 120);
            this.chkHot.Name = "chkHot";
            this.chkHot.Size = new Size(72, 16);
            this.chkHot.TabIndex = 12;
            this.chkHot.Text = "热卖商品";
            this.chkHot.UseVisualStyleBackColor = true;
            this.chkNew.AutoSize = true;
            this.chkNew.Location = new Point(16, 120);
            this.chkNew.Name = "chkNew";
            this.chkNew.Size = new Size(72, 16);
            this.chkNew.TabIndex = 11;
            this.chkNew.Text = "最新商品";
            this.chkNew.UseVisualStyleBackColor = true;
            this.chkStock.AutoSize = true;
            this.chkStock.Location = new Point(460, 120);
            this.chkStock.Name = "chkStock";
            this.chkStock.Size = new Size(72, 16);
            this.chkStock.TabIndex = 10;
            this.chkStock.Text = "放入库存";
            this.chkStock.UseVisualStyleBackColor = true;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(53, 77);
            this.label4.Name = "label4";
            this.label4.Size = new Size(65, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "商品类型：";
            this.dropProductTypes.DisplayMember = "Name";
            this.dropProductTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropProductTypes.FormattingEnabled = true;
            this.dropProductTypes.Location = new Point(121, 74);
            this.dropProductTypes.Name = "dropProductTypes";
            this.dropProductTypes.Size = new Size(121, 20);
            this.dropProductTypes.TabIndex = 6;
            this.dropProductTypes.ValueMember = "Code";
            this.dropSuppliers.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropSuppliers.FormattingEnabled = true;
            this.dropSuppliers.Location = new Point(411, 39);
            this.dropSuppliers.Name = "dropSuppliers";
            this.dropSuppliers.Size = new Size(121, 20);
            this.dropSuppliers.TabIndex = 5;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(354, 44);
            this.label3.Name = "label3";
            this.label3.Size = new Size(53, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "供应商：";
            this.dropBrandCategories.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropBrandCategories.FormattingEnabled = true;
            this.dropBrandCategories.Location = new Point(411, 71);
            this.dropBrandCategories.Name = "dropBrandCategories";
            this.dropBrandCategories.Size = new Size(121, 20);
            this.dropBrandCategories.TabIndex = 3;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(53, 42);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "商品分类：";
            this.dropCategories.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropCategories.FormattingEnabled = true;
            this.dropCategories.Location = new Point(121, 39);
            this.dropCategories.Name = "dropCategories";
            this.dropCategories.Size = new Size(121, 20);
            this.dropCategories.TabIndex = 1;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(342, 76);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "品牌分类：";
            this.groupBox1.Controls.Add(this.lvProducts);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(578, 359);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "导入的商品";
            this.lvProducts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader5, this.columnHeader1 });
            this.lvProducts.GridLines = true;
            this.lvProducts.Location = new Point(16, 20);
            this.lvProducts.MultiSelect = false;
            this.lvProducts.Name = "lvProducts";
            this.lvProducts.Size = new Size(545, 322);
            this.lvProducts.TabIndex = 12;
            this.lvProducts.UseCompatibleStateImageBehavior = false;
            this.lvProducts.View = View.Details;
            this.columnHeader5.Text = "商品名称";
            this.columnHeader5.Width = 394;
            this.columnHeader1.Text = "商品价格";
            this.columnHeader1.Width = 83;
            base.AcceptButton = this.btnImport;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(602, 567);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnImport);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.MaximizeBox = false;
            this.MaximumSize = new Size(610, 601);
            base.MinimizeBox = false;
            base.Name = "FromTaobaoForm";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "从淘宝CSV文件导入";
            base.Load += new EventHandler(this.FromTaobaoForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Only stores the shop name; all data loading waits for the Load event.
        /// </summary>
        public FromTaobaoForm(string shopName)
        {
            this.InitializeComponent();
            this.currentShopname = shopName;
        }

        private void InitCategories()
        {
            this.dropCategories.DataSource = this.GetCategoryDatasource();
            this.dropCategories.DisplayMember = "Name";
            this.dropCategories.ValueMember = "CategoryId";
        }

        /// <summary>
        /// Appends, depth first, every row whose ParentCategoryId equals parentCategoryId, in
        /// DisplaySequence order. Each level adds four spaces to the prefix. Recursion stops when
        /// a category has no child rows.
        /// </summary>
        private void AddChildCategories(IList<CategoryInfo> dataSource, System.Data.DataTable categories, int parentCategoryId, string prefix)
        {
            DataRow[] rows = categories.Select("ParentCategoryId = " + parentCategoryId, "DisplaySequence ASC");
            if ((rows != null) && (rows.Length != 0))
            {
                foreach (DataRow row in rows)
                {
                    dataSource.Add(new CategoryInfo(Convert.ToInt32(row["CategoryId"]), prefix + ((string)row["CategoryName"])));
                    this.AddChildCategories(dataSource, categories, Convert.ToInt32(row["CategoryId"]), prefix + "    ");
                }
            }
        }

        /// <summary>
        /// Builds a flat list that shows the category tree through indentation. A first entry with
        /// id 0 lets the user pick no category. Example: top-level A with child B and grandchild C
        /// gives "A", "    B", "        C" after that entry.
        /// </summary>
        private IList<CategoryInfo> GetCategoryDatasource()
        {
            IList<CategoryInfo> dataSource = new List<CategoryInfo>();
            dataSource.Add(new CategoryInfo(0, "无"));
            System.Data.DataTable categories = ShopHelper.GetCategories(this.currentShopname);
            DataRow[] rows = categories.Select("Depth = 1", "DisplaySequence ASC");
            foreach (DataRow row in rows)
            {
                dataSource.Add(new CategoryInfo(Convert.ToInt32(row["CategoryId"]), (string)row["CategoryName"]));
                this.AddChildCategories(dataSource, categories, Convert.ToInt32(row["CategoryId"]), "    ");
            }
            return dataSource;
        }

        private void InitBrandCategories()
        {
            this.dropBrandCategories.DataSource = ShopHelper.GetBrandCategories(this.currentShopname);
            this.dropBrandCategories.DisplayMember = "BrandName";
            this.dropBrandCategories.ValueMember = "BrandId";
        }

        private void InitSuppliers()
        {
            this.dropSuppliers.DataSource = ShopHelper.GetSuppliers(this.currentShopname);
            this.dropSuppliers.DisplayMember = "SupplierName";
            this.dropSuppliers.ValueMember = "SupplierId";
        }

        private void InitProductTypes()
        {
            this.dropProductTypes.DataSource = ShopHelper.GetProductTypes(this.currentShopname);
            this.dropProductTypes.DisplayMember = "TypeName";
            this.dropProductTypes.ValueMember = "TypeId";
        }

        /// <summary>
        /// Each failure path calls Close and skips the drop-down and list filling, so the form
        /// never shows half-initialised.
        /// </summary>
        private void FromTaobaoForm_Load(object sender, EventArgs e)
        {
            this.shop = LocalHelper.GetShopInfo(this.currentShopname);
            if (this.shop == null)
            {
                MessageBox.Show("当前店铺不存在或已被删除，导入窗口将自动关闭!", "导入", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                base.Close();
            }
            else
            {
                this.openCSVDialog.Filter = "csv(*.csv)|*.csv";
                DialogResult dialogResult = this.openCSVDialog.ShowDialog();
                if (dialogResult != DialogResult.OK)
                {
                    base.Close();
                }
                else
                {
                    this.csvFilename = this.openCSVDialog.FileName;
                    // The folder is looked for next to the CSV, using the text up to the last
                    // backslash. If it is missing, answering Yes closes the dialog. Answering No
                    // carries on, and the import proceeds without that folder.
                    if (!Directory.Exists(this.csvFilename.Substring(0, this.csvFilename.LastIndexOf(@"/") + 1) + "images") &&
                        (MessageBox.Show("请确定你要导入的淘宝数据的图片文件夹为images,否则图片将不会导入到助理中,是否改名以后再导？", "导入", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) ==
                         DialogResult.Yes))
                    {
                        base.Close();
                    }
                    else
                    {
                        // The drop-downs must be bound before import, since btnImport_Click reads
                        // their SelectedValue.
                        this.InitBrandCategories();
                        this.InitCategories();
                        this.InitProductTypes();
                        this.InitSuppliers();
                        this.LoadProducts();
                    }
                }
            }
        }

        private void LoadProducts()
        {
            // True marks the first line as a header, which is skipped; fields are tab-separated
            // and decoded with the system's default ANSI code page.
            using (CsvReader csv = new CsvReader(new StreamReader(this.csvFilename, Encoding.Default), true, '\t'))
            {
                while (csv.ReadNextRecord())
                {
                    // Column 0 is shown as the name and column 7 as the price, matching the two
                    // list columns.
                    ListViewItem item = new ListViewItem(new string[] { csv[0], csv[7] });
                    this.lvProducts.Items.Add(item);
                }
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Convert.ToInt32 turns a null SelectedValue, as from an empty list, into 0; the first
            // category entry also yields 0.
            int categoryId = Convert.ToInt32(this.dropCategories.SelectedValue);
            int brandId = Convert.ToInt32(this.dropBrandCategories.SelectedValue);
            int supplierId = Convert.ToInt32(this.dropSuppliers.SelectedValue);
            int typeId = Convert.ToInt32(this.dropProductTypes.SelectedValue);
            using (CsvReader csv = new CsvReader(new StreamReader(this.csvFilename, Encoding.Default), true, '\t'))
            {
                int rowNumber = 0;
                while (csv.ReadNextRecord())
                {
                    rowNumber++;
                    ProductInfo product = new ProductInfo();
                    Random random = new Random();
                    // Five random digits, each 0 to 8, followed by the row number. Because the
                    // prefix is always five characters, every SKU within one import differs; for
                    // example, digits 30417 on row 12 give "3041712".
                    product.SKU = string.Format("{0}{1}", random.Next(9).ToString() + random.Next(9) + random.Next(9) + random.Next(9) + random.Next(9), rowNumber);
                    product.AddedDate = DateTime.UtcNow;
                    product.BrandId = brandId;
                    product.TypeId = typeId;
                    product.CategoryId = categoryId;
                    // Collapses the CSV-style doubled quotes, then strips any quotes still
                    // wrapping the text.
                    product.Description = csv[24];
                    if (!string.IsNullOrEmpty(product.Description))
                    {
                        product.Description = product.Description.Replace("\"\"", "\"");
                        product.Description = TrimQuotes(product.Description);
                    }
                    product.Hotsale = this.chkHot.Checked;
                    // A value from column 35 is kept as read; only when it is empty is column 25
                    // used, and that fallback is quote-trimmed.
                    product.InFocusImageUrl = csv[35];
                    if (string.IsNullOrEmpty(product.InFocusImageUrl))
                    {
                        product.InFocusImageUrl = csv[25];
                        product.InFocusImageUrl = TrimQuotes(product.InFocusImageUrl);
                    }
                    product.Latest = this.chkNew.Checked;
                    product.ProductName = csv[0];
                    if (!string.IsNullOrEmpty(product.ProductName))
                    {
                        product.ProductName = TrimQuotes(product.ProductName);
                    }
                    product.Recommended = this.chkCommend.Checked;
                    // decimal.Parse uses the invariant culture, as the export writes it, and throws
                    // on an empty or malformed price. That ends the loop, and products already added
                    // stay saved.
                    product.SalePrice = decimal.Parse(csv[7], System.Globalization.CultureInfo.InvariantCulture);
                    product.SpecialOffer = this.chkSpec.Checked;
                    // Stock is set only when column 9 has text; otherwise it is left unset.
                    if (!string.IsNullOrEmpty(csv[9]))
                    {
                        product.Stock = int.Parse(csv[9]);
                    }
                    product.SupplierId = supplierId;
                    product.ThumbnailsUrl = csv[25];
                    if (!string.IsNullOrEmpty(product.ThumbnailsUrl))
                    {
                        product.ThumbnailsUrl = TrimQuotes(product.ThumbnailsUrl);
                    }

                    // Ticking the stock box means the product is saved but not put on sale.
                    product.Upselling = !this.chkStock.Checked;
                    product.DataFrom = ProductFrom.Taobao;

                    // Pictures are expected in the images folder beside the CSV, the same folder
                    // the Load handler looked for.
                    string imagePath = this.csvFilename.Substring(0, this.csvFilename.LastIndexOf(@"/") + 1) + @"images/";
                    ShopHelper.AddProduct(this.currentShopname, imagePath, product);
                }
            }
            // Requires the dialog to have been shown with a MainForm as its Owner; otherwise this
            // cast or call fails after all products are saved.
            MainForm mainForm = (MainForm)base.Owner;
            mainForm.LoadProducts();

            base.Close();
        }

        /// <summary>
        /// Removes every leading and trailing double quote, not just one pair: "\"\"abc\"" becomes
        /// "abc". An empty string comes back unchanged.
        /// </summary>
        private static string TrimQuotes(string str)
        {
            while (str.StartsWith("\""))
            {
                str = str.Substring(1);
            }
            while (str.EndsWith("\""))
            {
                str = str.Substring(0, str.Length - 1);
            }
            return str;
        }


        /// <summary>
        /// Removes at most one quote from each end, so "\"\"a\"" becomes "\"a", unlike TrimQuotes.
        /// </summary>
        private string Unquote(string str)
        {
            if (str.StartsWith("\""))
            {
                str = str.Substring(1);
            }
            if (str.EndsWith("\""))
            {
                str = str.Substring(0, str.Length - 1);
            }
            return str;
        }
    }
}
