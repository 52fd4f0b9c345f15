/*
 * Imports products from a tab-separated product export file into the named shop. On load it checks
 * that the shop exists and asks for a CSV file, closing the form if the shop is missing or the
 * dialog is cancelled. It then fills the category, brand, type and supplier lists and previews
 * each row's name and price. On import it copies the chosen list values into fields, picks an
 * image folder, parses the file again with those values and the checkbox flags, and passes each
 * product to ShopHelper.AddPPProduct. Finally it refreshes the owner MainForm and closes.
 */
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using LumenWorks.Framework.IO.Csv;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
namespace Lanvoza.Assistant
{
    public class FromPaipaiForm : Form
    {
        private Button btnCancel;
        private Button btnImport;
        private CheckBox chkCommend;
        private CheckBox chkHot;
        private CheckBox chkNew;
        private CheckBox chkSpec;
        private CheckBox chkStock;
        private IContainer components;
        /// <summary>
        /// Set in the Load handler after the file dialog, and read by ParseProductList and
        /// btnImport_Click, so both depend on Load having run first.
        /// </summary>
        private string csvFilename;
        private string currentShopname;
        private ComboBox dropBrandCategories;
        private ComboBox dropCategories;
        private ComboBox dropProductTypes;
        private ComboBox dropSuppliers;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader1;
        private ListView lvProducts;
        private OpenFileDialog openCSVDialog;
        private ShopInfo shop;
        /// <summary>
        /// These four ids are assigned only in btnImport_Click; during the preview parse in
        /// LoadProducts they are still 0.
        /// </summary>
        private int categoryId;
        private int brandId;
        private int supplierId;
        private int typeId;
        public FromPaipaiForm(string shopName)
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
        /// Walks the tree depth first, adding each child right after its parent and four more
        /// spaces of indent per level: a root "A", its child "    B" and B's child "        C".
        /// This relies on the ParentCategoryId links forming a tree.
        /// </summary>
        private void AddChildCategories(IList<CategoryInfo> dataSource, DataTable categories, int parentCategoryId, string prefix)
        {
            // The filter string is built from an int, so no quoting is needed; children come out
            // in DisplaySequence order.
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
        /// Builds the flat, indented list behind dropCategories, with id 0 first as the "none"
        /// choice, which later becomes the product's CategoryId if it is left selected.
        /// </summary>
        private IList<CategoryInfo> GetCategoryDatasource()
        {
            IList<CategoryInfo> dataSource = new List<CategoryInfo>();
            dataSource.Add(new CategoryInfo(0, "无"));
            DataTable categories = ShopHelper.GetCategories(this.currentShopname);
            // Roots are the Depth 1 rows, and each one is followed at once by all its descendants.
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

        /// <summary>
        /// These members replace the "Name"/"Code" members set in InitializeComponent.
        /// </summary>
        private void InitProductTypes()
        {
            this.dropProductTypes.DataSource = ShopHelper.GetProductTypes(this.currentShopname);
            this.dropProductTypes.DisplayMember = "TypeName";
            this.dropProductTypes.ValueMember = "TypeId";
        }

        /// <summary>
        /// Stops with a message if the shop record is missing, and closes quietly if the file
        /// dialog is cancelled. The lists are filled and csvFilename is set before LoadProducts,
        /// because parsing reads csvFilename.
        /// </summary>
        private void FromPaipaiForm_Load(object sender, EventArgs e)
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
                    this.InitBrandCategories();
                    this.InitCategories();
                    this.InitProductTypes();
                    this.InitSuppliers();
                    this.csvFilename = this.openCSVDialog.FileName;  
                    this.LoadProducts();
                }
            }
        }

        private void LoadProducts()
        {
            // An empty image path makes the description lookup "/" plus the column value. The rows
            // are parsed only to list name and price here.
            IList<ProductInfo> products = this.ParseProductList("");
            foreach (ProductInfo product in products)
            {
                // The "F" format with invariant culture gives two decimals, so 12.5 shows as
                // "12.50".
                string[] items = new string[] { product.ProductName, product.SalePrice.ToString("F", CultureInfo.InvariantCulture) };
                ListViewItem item = new ListViewItem(items);
                this.lvProducts.Items.Add(item);
            }
        }

        /// <summary>
        /// Reads the file as tab-delimited with a header row, using the system default code page.
        /// It uses columns 1 (name), 5 (stock), 6 (weight), 10 (price), 25 (image) and 30
        /// (description file). A malformed price, weight or stock value throws and ends the whole
        /// parse.
        /// </summary>
        private IList<ProductInfo> ParseProductList(string imagePath)
        {
            IList<ProductInfo> products = new List<ProductInfo>();
            ProductInfo product = null;
            int rowNumber = 0;
            using (CsvReader csv = new CsvReader(new StreamReader(this.csvFilename, Encoding.Default), true, '\t'))
            {
                while (csv.ReadNextRecord())
                {
                    product = new ProductInfo();
                    Random random = new Random();
                    rowNumber++;
                    // Random.Next(9) yields 0 to 8, so the SKU is five such digits followed by the
                    // row number; for example "30417" on row 3 gives "304173".
                    product.SKU = string.Format("{0}{1}", random.Next(9).ToString() + random.Next(9) + random.Next(9) + random.Next(9) + random.Next(9), rowNumber);
                    product.AddedDate =  DateTime.UtcNow;
                    product.BrandId =  brandId;
                    product.CategoryId =  categoryId;
                    product.TypeId = typeId;
                    // Column 30 names a description file relative to imagePath, and that file is
                    // read as GB2312 only if it exists.
                    if (!string.IsNullOrEmpty(this.Unquote(csv[30])))
                    {
                        string file = imagePath + "/" + csv[30];
                        if (File.Exists(file))
                        {
                            product.Description = File.ReadAllText(file, Encoding.GetEncoding("gb2312"));
                        }
                    }
                    product.Hotsale = this.chkHot.Checked;
                    product.InFocusImageUrl = this.Unquote( csv[25]);
                    product.Latest = this.chkNew.Checked;

                    product.ProductName = this.Unquote( csv[1]);
                    product.Recommended = this.chkCommend.Checked;

                    product.SalePrice = decimal.Parse(this.Unquote (csv[10]), CultureInfo.InvariantCulture);
                    product.SpecialOffer = this.chkSpec.Checked;
                    if (!string.IsNullOrEmpty(this.Unquote(csv[6])))
                    {
                        // Convert.ToInt32 on a decimal rounds half to even, so "1.5" becomes 2 and
                        // "2.5" also becomes 2.
                        product.Weight = Convert.ToInt32(decimal.Parse(this.Unquote(csv[6]), CultureInfo.InvariantCulture));
                    }
                    if (!string.IsNullOrEmpty(csv[ 5]))
                    {
                        product.Stock =  int.Parse(this.Unquote(csv[5]));
                    }
                    product.SupplierId =  supplierId;

                    product.ThumbnailsUrl = this.Unquote(csv[25]);
                    // Ticking chkStock clears Upselling.
                    product.Upselling = !this.chkStock.Checked;
                    product.DataFrom = ProductFrom.Paipai;

                    products.Add(product);
                }
            }
            return products;
        }

        /// <summary>
        /// Parses one comma-separated row with a 30-field pattern in which some fields are quoted.
        /// If the row does not match, every group is empty and the price parse throws. The price
        /// uses the current culture here, not the invariant one.
        /// </summary>
        private ProductInfo ParseProduct(string row)
        {
            ProductInfo product = new ProductInfo();
            string pattern = "\"(?<f1>.*?)\",\"(?<f2>.*?)\",(?<f3>.*?),\"(?<f4>.*?)\",\"(?<f5>.*?)\",(?<f6>.*?),(?<f7>.*?),\"(?<f8>.*?)\",(?<f9>.*?),(?<f10>.*?),(?<f11>.*?),\"(?<f12>.*?)\",\"(?<f13>.*?)\",(?<f14>.*?),(?<f15>.*?),(?<f16>.*?),(?<f17>.*?),(?<f18>.*?),(?<f19>.*?),(?<f20>.*?),(?<f21>.*?),(?<f22>.*?),\"(?<f23>.*?)\",(?<f24>.*?),\"(?<f25>.*?)\",\"(?<f26>.*?)\",(?<f27>.*?),(?<f28>.*?),\"(?<f29>.*?)\",\"(?<f30>.*?)\"";
            Regex regex = new Regex(pattern, RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.Singleline);
            Match match = regex.Match(row);
            product.AddedDate = DateTime.UtcNow;
            product.BrandId = brandId;
            product.CategoryId = categoryId;
            product.TypeId = typeId;
            if (!string.IsNullOrEmpty(this.Unquote(match.Groups["f25"].Value)))
            {
                // Turns doubled quotes back into single ones, so a""b"" becomes a"b".
                product.Description = this.Unquote(match.Groups["f25"].Value).Replace("\"\"", "\"");
            }
            product.Hotsale = this.chkHot.Checked;
            product.InFocusImageUrl = this.Unquote(match.Groups["f24"].Value);
            product.Latest = this.chkNew.Checked;
            product.ProductName = this.Unquote(match.Groups["f1"].Value);
            product.Recommended = this.chkCommend.Checked;
            product.SalePrice = decimal.Parse(this.Unquote(match.Groups["f10"].Value));
            product.SpecialOffer = this.chkSpec.Checked;
            if (!string.IsNullOrEmpty(match.Groups["f6"].Value))
            {
                product.Stock = int.Parse(this.Unquote(match.Groups["f6"].Value));
            }
            product.SupplierId = supplierId;
            product.ThumbnailsUrl = this.Unquote(match.Groups["f24"].Value);
            product.Upselling = !this.chkStock.Checked;
            product.DataFrom = ProductFrom.Paipai;
            return product;
        }

        /// <summary>
        /// The selections are copied into fields first because ParseProductList reads them for
        /// every product.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            this.categoryId = Convert.ToInt32(this.dropCategories.SelectedValue);
            this.brandId = Convert.ToInt32(this.dropBrandCategories.SelectedValue);
            this.supplierId = Convert.ToInt32(this.dropSuppliers.SelectedValue);
            this.typeId = Convert.ToInt32(this.dropProductTypes.SelectedValue);
            FileInfo fileInfo = new FileInfo(this.csvFilename);
            string imagePath = fileInfo.DirectoryName;
            // Prefers a folder named after the file up to its first dot; for example items.csv in
            // a folder D gives D/items. Otherwise it uses D/images if that exists, and falls back
            // to D. A file name with no dot makes Substring throw.
            if (Directory.Exists(string.Format("{0}/{1}", imagePath, fileInfo.Name.Substring(0, fileInfo.Name.IndexOf('.')))))
            {
                imagePath = string.Format("{0}/{1}", imagePath, fileInfo.Name.Substring(0, fileInfo.Name.IndexOf('.')));
            }
            else if (Directory.Exists(string.Format("{0}/images", imagePath)))
            {
                imagePath = string.Format("{0}/images", imagePath);
            }
            IList<ProductInfo> products = this.ParseProductList(imagePath);
            foreach (ProductInfo product in products)
            {
                ShopHelper.AddPPProduct(currentShopname,imagePath, product);
            }
            // The form must have been shown with a MainForm as Owner for this cast and the refresh
            // to succeed.
            MainForm mainForm = (MainForm)base.Owner;
            mainForm.LoadProducts();
            base.Close();
        }

        /// <summary>
        /// Strips at most one leading and one trailing quote, each checked on its own: "abc" and
        /// "abc both give abc, and a lone quote gives an empty string. A null argument throws.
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter triggers btnImport through AcceptButton, and Esc closes the form through
        /// CancelButton together with btnCancel's Cancel result. The Load handler that starts the
        /// whole flow is also attached here.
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
            this.btnCancel.Location = new Point(515, 535);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnImport.Location = new Point(423, 535);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(75, 23);
            this.btnImport.TabIndex = 10;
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
            this.groupBox2.Location = new Point(12, 385);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(578, 144);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "导入选项";
            this.chkSpec.AutoSize = true;
            this.chkSpec.Location = new Point(344, 120);
            this.chkSpec.Name = "chkSpec";
            this.chkSpec.Size = new Size(72, 16);
            this.chkSpec.TabIndex = 14;
            this.chkSpec.Text = "特价商品";
            this.chkSpec.UseVisualStyleBackColor = true;
            this.chkCommend.AutoSize = true;
            this.chkCommend.Location = new Point(236, 120);
            this.chkCommend.Name = "chkCommend";
            this.chkCommend.Size = new Size(72, 16);
            this.chkCommend.TabIndex = 13;
            this.chkCommend.Text = "推荐商品";
            this.chkCommend.UseVisualStyleBackColor = true;
            this.chkHot.AutoSize = true;
            this.chkHot.Location = new Point(134, 120);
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
            this.label4.Location = new Point(46, 81);
            this.label4.Name = "label4";
            this.label4.Size = new Size(65, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "商品类型：";
            this.dropProductTypes.DisplayMember = "Name";
            this.dropProductTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropProductTypes.FormattingEnabled = true;
            this.dropProductTypes.Location = new Point(117, 78);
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
            this.label3.Location = new Point(354, 42);
            this.label3.Name = "label3";
            this.label3.Size = new Size(53, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "供应商：";
            this.dropBrandCategories.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropBrandCategories.FormattingEnabled = true;
            this.dropBrandCategories.Location = new Point(411, 76);
            this.dropBrandCategories.Name = "dropBrandCategories";
            this.dropBrandCategories.Size = new Size(121, 20);
            this.dropBrandCategories.TabIndex = 3;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(46, 47);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "商品分类：";
            this.dropCategories.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropCategories.FormattingEnabled = true;
            this.dropCategories.Location = new Point(117, 44);
            this.dropCategories.Name = "dropCategories";
            this.dropCategories.Size = new Size(121, 20);
            this.dropCategories.TabIndex = 1;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(342, 79);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "品牌分类：";
            this.groupBox1.Controls.Add(this.lvProducts);
            this.groupBox1.Location = new Point(12, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(578, 359);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "导入的商品";
            this.lvProducts.Columns.AddRange(new ColumnHeader[] { this.columnHeader5, this.columnHeader1 });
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
            base.MaximumSize = new Size(610, 601);
            base.MinimizeBox = false;
            base.Name = "FromPaipaiForm";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "从拍拍CSV文件导入";
            base.Load += new EventHandler(this.FromPaipaiForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
