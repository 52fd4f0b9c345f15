/*
 * Searches the products of the shop whose name the constructor receives. The owner picks a name,
 * an item number, a category and a brand; btnSearch_Click turns them into a ProductQuery (an empty
 * box or the first entry of a list leaves that part unset, so it matches every product) and hands
 * it to the owning MainForm's LoadProducts(ProductQuery), which fills the product grid, then
 * closes.
 */
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lanvoza.Assistant
{
    /// <summary>
    /// 查询商品窗体
    /// </summary>
    public class SelectProductForm : Form
    {
        private IContainer components;
        private GroupBox groupBox1;
        private Label label1;
        private TextBox txtProductName;
        private Label label2;
        private TextBox txtSKU;
        private Label label3;
        /// <summary>
        /// Filled by LoadCategories; entry 0 (id 0) stands for every category.
        /// </summary>
        private ComboBox dropCategories;
        private Label label4;
        /// <summary>
        /// Filled by LoadBrandCategories; entry 0 (id 0, "无") stands for every brand.
        /// </summary>
        private ComboBox dropBrandCategories;
        private Button btnSearch;
        private Button btnCancel;

        /// <summary>
        /// 店铺名称
        /// </summary>
        private string currentShopname;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="shopName">店铺名称</param>
        public SelectProductForm(string shopName)
        {
            // Controls are built before the shop name is stored; nothing reads the name until
            // Load.
            this.InitializeComponent();
            this.currentShopname = shopName;
            // Together with the fixed dialog border, this keeps the form at its designed size.
            base.MaximizeBox = false;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only on Dispose(true), and only when it exists.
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
            this.groupBox1 = new GroupBox();
            this.label1 = new Label();
            this.txtProductName = new TextBox();
            this.label2 = new Label();
            this.txtSKU = new TextBox();
            this.label3 = new Label();
            this.dropCategories = new ComboBox();
            this.label4 = new Label();
            this.dropBrandCategories = new ComboBox();
            this.btnSearch = new Button();
            this.btnCancel = new Button();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            // groupBox1
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtProductName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtSKU);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.dropCategories);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.dropBrandCategories);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(335, 142);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "查询条件";
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new Point(49, 25);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "商品名称：";
            // txtProductName
            this.txtProductName.Location = new Point(118, 22);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.Size = new Size(196, 21);
            this.txtProductName.TabIndex = 1;
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new Point(73, 53);
            this.label2.Name = "label2";
            this.label2.Size = new Size(41, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "货号：";
            // txtSKU
            this.txtSKU.Location = new Point(118, 50);
            this.txtSKU.Name = "txtSKU";
            this.txtSKU.Size = new Size(196, 21);
            this.txtSKU.TabIndex = 3;
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new Point(49, 81);
            this.label3.Name = "label3";
            this.label3.Size = new Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "商品分类：";
            // dropCategories
            this.dropCategories.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropCategories.DropDownWidth = 270;
            this.dropCategories.FormattingEnabled = true;
            this.dropCategories.Location = new Point(118, 78);
            this.dropCategories.MaxDropDownItems = 15;
            this.dropCategories.Name = "dropCategories";
            this.dropCategories.Size = new Size(196, 20);
            this.dropCategories.TabIndex = 5;
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new Point(49, 109);
            this.label4.Name = "label4";
            this.label4.Size = new Size(65, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "商品品牌：";
            // dropBrandCategories
            this.dropBrandCategories.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropBrandCategories.FormattingEnabled = true;
            this.dropBrandCategories.Location = new Point(118, 106);
            this.dropBrandCategories.Name = "dropBrandCategories";
            this.dropBrandCategories.Size = new Size(196, 20);
            this.dropBrandCategories.TabIndex = 7;
            // btnSearch
            this.btnSearch.Location = new Point(92, 168);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(75, 23);
            this.btnSearch.TabIndex = 1;
            this.btnSearch.Text = "查询";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // btnCancel
            this.btnCancel.Location = new Point(192, 168);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // SelectProductForm
            base.AcceptButton = this.btnSearch;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(359, 205);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnSearch);
            base.Controls.Add(this.groupBox1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Name = "SelectProductForm";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "查询商品";
            base.Load += new EventHandler(this.SelectProductForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">窗体加载事件</param>
        private void SelectProductForm_Load(object sender, EventArgs e)
        {
            // Both lists are filled on Load, each from the shop named in the constructor.
            this.LoadCategories();
            this.LoadBrandCategories();
        }

        /// <summary>
        /// 加载商品分类
        /// </summary>
        private void LoadCategories()
        {
            // The text passed in names the leading entry; binding the list selects that first
            // entry, so a search left untouched covers every category.
            this.dropCategories.DataSource = ShopHelper.GetCategoryDatasource(this.currentShopname, "所有分类");
            // The bound items need Name and CategoryId properties; btnSearch_Click reads
            // CategoryId back through SelectedValue.
            this.dropCategories.DisplayMember = "Name";
            this.dropCategories.ValueMember = "CategoryId";
        }

        /// <summary>
        /// 加载商品品牌
        /// </summary>
        private void LoadBrandCategories()
        {
            // Brands are bound the same way: BrandName is shown and BrandId becomes SelectedValue.
            this.dropBrandCategories.DataSource = ShopHelper.GetBrandCategories(this.currentShopname);
            this.dropBrandCategories.DisplayMember = "BrandName";
            this.dropBrandCategories.ValueMember = "BrandId";
        }

        /// <summary>
        /// 查询事件
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">查询事件</param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            ProductQuery query = new ProductQuery();
            // CleanSearchString gives null for an empty box, which leaves that part unset, and
            // turns '*' into the '%' wildcard.
            query.ProductName = ShopHelper.CleanSearchString(this.txtProductName.Text.Trim());
            query.SKU = ShopHelper.CleanSearchString(this.txtSKU.Text.Trim());
            // SelectedIndex 0 is the every-category entry, and an id of 0 or less also counts as
            // unset; with nothing selected the index is -1, so the conversion is never reached.
            // Choosing an entry whose CategoryId is 12 sets CategoryId to 12.
            if ((this.dropCategories.SelectedIndex > 0) && (Convert.ToInt32(this.dropCategories.SelectedValue) > 0))
            {
                query.CategoryId = Convert.ToInt32(this.dropCategories.SelectedValue);
            }
            // Brands follow the same rule, so the leading entry leaves BrandId unset.
            if ((this.dropBrandCategories.SelectedIndex > 0) && (Convert.ToInt32(this.dropBrandCategories.SelectedValue) > 0))
            {
                query.BrandId = Convert.ToInt32(this.dropBrandCategories.SelectedValue);
            }
            // Base.Owner must be the MainForm that opened this form.
            MainForm mainForm = (MainForm)base.Owner;
            // The grid is reloaded while this form is still open; the query is handed over and not
            // kept here.
            mainForm.LoadProducts(query);
            // The form closes after every search, whatever it found.
            base.Close();
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">取消事件</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without reloading the grid.
            base.Close();
        }
    }
}
