/*
 * Runs an import dialog for one shop. On load it looks up the shop, asks for an .mdb file, fills
 * the category, brand and supplier lists, and previews every product in the file by name and
 * price. Clicking import reads the same file again, gives each product the three selected ids and
 * a fixed source marker, and adds it to the shop. It then has the owning form reload its list and
 * closes. The shop name from the constructor keys every helper call, and the file path is stored
 * only by a successful load, so import depends on that load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using System.Globalization;

namespace Lanvoza.Assistant
{
    public class FromLanvozaForm : Form
    {
        private IContainer components;
        private OpenFileDialog openCSVDialog;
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
        private Button btnCancel;
        private Button btnImport;
        /// <summary>
        /// Set only after the file dialog returns OK; the import click reads the file from this
        /// path again.
        /// </summary>
        private string csvFilename; //文件路径
        private string currentShopname; //当前店铺名称
        /// <summary>
        /// Looked up on load; a null result closes the dialog before any list is filled.
        /// </summary>
        private ShopInfo shop; //商家信息

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not from the
            // finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.openCSVDialog = new OpenFileDialog();
            this.groupBox2 = new GroupBox();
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
            this.btnCancel = new Button();
            this.btnImport = new Button();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.groupBox2.Controls.Add(this.dropSuppliers);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.dropBrandCategories);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.dropCategories);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new Point(5, 352);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(578, 75);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "导入选项";
            this.dropSuppliers.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropSuppliers.FormattingEnabled = true;
            this.dropSuppliers.Location = new Point(411, 39);
            this.dropSuppliers.Name = "dropSuppliers";
            this.dropSuppliers.Size = new Size(121, 20);
            this.dropSuppliers.TabIndex = 5;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(409, 24);
            this.label3.Name = "label3";
            this.label3.Size = new Size(53, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "供应商：";
            this.dropBrandCategories.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropBrandCategories.FormattingEnabled = true;
            this.dropBrandCategories.Location = new Point(217, 39);
            this.dropBrandCategories.Name = "dropBrandCategories";
            this.dropBrandCategories.Size = new Size(121, 20);
            this.dropBrandCategories.TabIndex = 3;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(14, 24);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "商品分类：";
            this.dropCategories.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropCategories.FormattingEnabled = true;
            this.dropCategories.Location = new Point(16, 39);
            this.dropCategories.Name = "dropCategories";
            this.dropCategories.Size = new Size(121, 20);
            this.dropCategories.TabIndex = 1;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(215, 24);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "品牌分类：";
            this.groupBox1.Controls.Add(this.lvProducts);
            this.groupBox1.Location = new Point(5, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(578, 337);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "导入的商品";
            this.lvProducts.Columns.AddRange(new ColumnHeader[] { this.columnHeader5, this.columnHeader1 });
            this.lvProducts.GridLines = true;
            this.lvProducts.Location = new Point(16, 20);
            this.lvProducts.MultiSelect = false;
            this.lvProducts.Name = "lvProducts";
            this.lvProducts.Size = new Size(545, 312);
            this.lvProducts.TabIndex = 12;
            this.lvProducts.UseCompatibleStateImageBehavior = false;
            this.lvProducts.View = View.Details;
            this.columnHeader5.Text = "商品名称";
            this.columnHeader5.Width = 394;
            this.columnHeader1.Text = "商品价格";
            this.columnHeader1.Width = 83;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(491, 433);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnImport.Location = new Point(399, 433);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(75, 23);
            this.btnImport.TabIndex = 8;
            this.btnImport.Text = "导入(&I)";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(593, 462);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnImport);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.MaximizeBox = false;
            base.MaximumSize = new Size(601, 496);
            base.MinimizeBox = false;
            base.Name = "ImportLanvozaProductInfo";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "从HishopXLS文件导入";
            base.Load += new EventHandler(this.FromLanvozaForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Only stores the shop name; no data is read until the Load event.
        /// </summary>
        public FromLanvozaForm(string shopName)
        {
            this.InitializeComponent();
            this.currentShopname = shopName;
        }

        //初始化商品类别
        private void InitCategories()
        {
            this.dropCategories.DataSource = this.GetCategoryDatasource();
            this.dropCategories.DisplayMember = "Name";
            this.dropCategories.ValueMember = "CategoryId";
        }

        //递归的提取所有商品分类
        private void AddChildCategories(IList<CategoryInfo> dataSource, DataTable categories, int parentCategoryId, string prefix)
        {
            // Picks the direct children of parentCategoryId in DisplaySequence order. Each level
            // adds four spaces to the prefix, so a grandchild of a top category shows with eight
            // spaces before its name.
            DataRow[] rows = categories.Select("ParentCategoryId = " + parentCategoryId, "DisplaySequence ASC");
            // A category with no children ends this branch of the recursion.
            if (rows == null || rows.Length == 0)
            {
                return;
            }


            foreach (DataRow row in rows)
            {
                dataSource.Add(new CategoryInfo(Convert.ToInt32(row["CategoryId"]), prefix + (string)row["CategoryName"]));

                // Recursing right after adding the row keeps the list depth-first, with each
                // parent directly followed by its whole subtree.
                AddChildCategories(dataSource, categories, Convert.ToInt32(row["CategoryId"]), prefix + "    ");
            }
        }

        //获取商品类别数据源
        private IList<CategoryInfo> GetCategoryDatasource()
        {
            IList<CategoryInfo> dataSource = new List<CategoryInfo>();
            // Id 0 comes first so the user can choose no category; on import that 0 becomes the
            // product's CategoryId.
            dataSource.Add(new CategoryInfo(0, "无"));

            DataTable categories = ShopHelper.GetCategories(this.currentShopname);
            // Only depth-1 rows start the walk; deeper rows are reached through recursion under
            // their parents.
            DataRow[] rows = categories.Select("Depth = 1", "DisplaySequence ASC");
            foreach (DataRow row in rows)
            {
                dataSource.Add(new CategoryInfo(Convert.ToInt32(row["CategoryId"]), (string)row["CategoryName"]));

                this.AddChildCategories(dataSource, categories, Convert.ToInt32(row["CategoryId"]), "    ");
            }

            return dataSource;
        }

        //初始化品牌类别
        private void InitBrandCategories()
        {
            dropBrandCategories.DataSource = ShopHelper.GetBrandCategories(this.currentShopname);
            dropBrandCategories.DisplayMember = "BrandName";
            dropBrandCategories.ValueMember = "BrandId";
        }

        //初始化供应商
        private void InitSuppliers()
        {
            dropSuppliers.DataSource = ShopHelper.GetSuppliers(this.currentShopname);
            dropSuppliers.DisplayMember = "SupplierName";
            dropSuppliers.ValueMember = "SupplierId";
        }

        //去除首尾的“”号
        private string Unquote(string str)
        {
            // Removes at most one quote from each end: "\"abc\"" becomes abc, and a lone "\""
            // becomes an empty string.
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

        //加载商品信息
        private void LoadProducts()
        {
            IList<ProductInfo> products = ShopHelper.GetFileProducts(this.csvFilename);
            ListViewItem item;
            foreach (ProductInfo product in products)
            {
                // The invariant culture's "F" format gives two decimals whatever the user's
                // locale, so 12.5 is shown as 12.50.
                item = new ListViewItem(new string[] { product.ProductName, product.SalePrice.ToString("F", CultureInfo.InvariantCulture) });
                this.lvProducts.Items.Add(item);
            }
        }

        //窗口加载时事件，初始化品牌、分类及供应商信息，读取商品信息读取数据到控件上
        private void FromLanvozaForm_Load(object sender, EventArgs e)
        {
            this.shop = LocalHelper.GetShopInfo(this.currentShopname);
            if (this.shop == null)
            {
                MessageBox.Show("当前店铺不存在或已被删除，导入窗口将自动关闭!", "导入", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                base.Close();
            }
            else
            {
                this.openCSVDialog.Filter = "mdb(*.mdb)|*.mdb";
                // The file dialog opens during Load, before this form is shown; cancelling closes
                // the form with all lists empty.
                DialogResult dialogResult = this.openCSVDialog.ShowDialog();
                if (dialogResult != DialogResult.OK)
                {
                    base.Close();
                }
                else
                {
                    this.InitBrandCategories();
                    this.InitCategories();
                    this.InitSuppliers();
                    this.csvFilename = this.openCSVDialog.FileName;
                    this.LoadProducts();
                }
            }
        }

        //导入按钮事件，点击导入按钮自动调用此方法导入HiShop商品
        private void btnImport_Click(object sender, EventArgs e)
        {
            // Reads the file again instead of reusing the preview, so the products get their ids
            // assigned here.
            IList<ProductInfo> products = ShopHelper.GetFileProducts(this.csvFilename);
            foreach (ProductInfo product in products)
            {
                // SelectedValue is the ValueMember set at load; Convert.ToInt32 turns a null
                // selection into 0.
                product.CategoryId = Convert.ToInt32(dropCategories.SelectedValue);
                product.BrandId = Convert.ToInt32(dropBrandCategories.SelectedValue);
                product.SupplierId = Convert.ToInt32(dropSuppliers.SelectedValue);
                product.DataFrom = ProductFrom.Lanvoza;

                ShopHelper.AddProduct(this.currentShopname, product);
            }

            // The dialog must be shown with a MainForm as owner; any other owner type makes this
            // cast throw.
            MainForm mainForm = (MainForm)base.Owner;
            mainForm.LoadProducts();
            base.Close();

        }
    }
}
