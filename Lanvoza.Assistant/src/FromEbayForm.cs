/*
 * Reads a product CSV, previews each product's name and price, then adds the rows as products to
 * the named shop. On load the form looks up the shop, asks for a file, fills the four lookup
 * drop-downs and parses the file once for the preview. On import the drop-down choices are copied
 * into fields and the file is parsed again, so category, brand, supplier and type are stamped on
 * products only in that second pass. Each product is added through ShopHelper, and the owning
 * MainForm reloads its product list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using System.Web;
using System.Globalization;
namespace Lanvoza.Assistant
{
	public class FromEbayForm : Form
	{
		private IContainer components;

		private Button btnCancel;

		private Button btnImport;

		private GroupBox groupBox2;

		private CheckBox chkSpec;

		private CheckBox chkCommend;

		private CheckBox chkHot;

		private CheckBox chkNew;

		private CheckBox chkStock;

		private Label label4;

		private ComboBox dropProductTypes;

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

		private OpenFileDialog openCSVDialog;

		/// <summary>
		/// Set once in FromEbayForm_Load and read by both parsing passes.
		/// </summary>
		private string csvFilename;

		private string currentShopname;

		private ShopInfo shop;

		/// <summary>
		/// This field and the three ids below stay 0 during the preview parse; btnImport_Click
		/// assigns them before the second parse.
		/// </summary>
		private int categoryId;

		private int brandId;

		private int supplierId;

		private int typeId;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkSpec = new System.Windows.Forms.CheckBox();
			this.chkCommend = new System.Windows.Forms.CheckBox();
			this.chkHot = new System.Windows.Forms.CheckBox();
			this.chkNew = new System.Windows.Forms.CheckBox();
			this.chkStock = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.dropProductTypes = new System.Windows.Forms.ComboBox();
			this.dropSuppliers = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.dropBrandCategories = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.dropCategories = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lvProducts = new System.Windows.Forms.ListView();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.openCSVDialog = new System.Windows.Forms.OpenFileDialog();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(515, 535);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 15;
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnImport.Location = new System.Drawing.Point(423, 535);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(75, 23);
			this.btnImport.TabIndex = 14;
			this.btnImport.Text = "导入(&I)";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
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
			this.groupBox2.Location = new System.Drawing.Point(12, 385);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(578, 144);
			this.groupBox2.TabIndex = 13;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "导入选项";
			this.chkSpec.AutoSize = true;
			this.chkSpec.Location = new System.Drawing.Point(354, 120);
			this.chkSpec.Name = "chkSpec";
			this.chkSpec.Size = new System.Drawing.Size(72, 16);
			this.chkSpec.TabIndex = 14;
			this.chkSpec.Text = "特价商品";
			this.chkSpec.UseVisualStyleBackColor = true;
			this.chkCommend.AutoSize = true;
			this.chkCommend.Location = new System.Drawing.Point(246, 120);
			this.chkCommend.Name = "chkCommend";
			this.chkCommend.Size = new System.Drawing.Size(72, 16);
			this.chkCommend.TabIndex = 13;
			this.chkCommend.Text = "推荐商品";
			this.chkCommend.UseVisualStyleBackColor = true;
			this.chkHot.AutoSize = true;
			this.chkHot.Location = new System.Drawing.Point(134, 120);
			this.chkHot.Name = "chkHot";
			this.chkHot.Size = new System.Drawing.Size(72, 16);
			this.chkHot.TabIndex = 12;
			this.chkHot.Text = "热卖商品";
			this.chkHot.UseVisualStyleBackColor = true;
			this.chkNew.AutoSize = true;
			this.chkNew.Location = new System.Drawing.Point(16, 120);
			this.chkNew.Name = "chkNew";
			this.chkNew.Size = new System.Drawing.Size(72, 16);
			this.chkNew.TabIndex = 11;
			this.chkNew.Text = "最新商品";
			this.chkNew.UseVisualStyleBackColor = true;
			this.chkStock.AutoSize = true;
			this.chkStock.Location = new System.Drawing.Point(460, 120);
			this.chkStock.Name = "chkStock";
			this.chkStock.Size = new System.Drawing.Size(72, 16);
			this.chkStock.TabIndex = 10;
			this.chkStock.Text = "放入库存";
			this.chkStock.UseVisualStyleBackColor = true;
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(45, 82);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(65, 12);
			this.label4.TabIndex = 7;
			this.label4.Text = "商品类型：";
			this.dropProductTypes.DisplayMember = "Name";
			this.dropProductTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dropProductTypes.FormattingEnabled = true;
			this.dropProductTypes.Location = new System.Drawing.Point(116, 79);
			this.dropProductTypes.Name = "dropProductTypes";
			this.dropProductTypes.Size = new System.Drawing.Size(121, 20);
			this.dropProductTypes.TabIndex = 6;
			this.dropProductTypes.ValueMember = "Code";
			this.dropSuppliers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dropSuppliers.FormattingEnabled = true;
			this.dropSuppliers.Location = new System.Drawing.Point(411, 39);
			this.dropSuppliers.Name = "dropSuppliers";
			this.dropSuppliers.Size = new System.Drawing.Size(121, 20);
			this.dropSuppliers.TabIndex = 5;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(352, 42);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(53, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "供应商：";
			this.dropBrandCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dropBrandCategories.FormattingEnabled = true;
			this.dropBrandCategories.Location = new System.Drawing.Point(411, 71);
			this.dropBrandCategories.Name = "dropBrandCategories";
			this.dropBrandCategories.Size = new System.Drawing.Size(121, 20);
			this.dropBrandCategories.TabIndex = 3;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(45, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "商品分类：";
			this.dropCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dropCategories.FormattingEnabled = true;
			this.dropCategories.Location = new System.Drawing.Point(116, 39);
			this.dropCategories.Name = "dropCategories";
			this.dropCategories.Size = new System.Drawing.Size(121, 20);
			this.dropCategories.TabIndex = 1;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(340, 79);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "品牌分类：";
			this.groupBox1.Controls.Add(this.lvProducts);
			this.groupBox1.Location = new System.Drawing.Point(12, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(578, 359);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "导入的商品";
			this.lvProducts.Columns.AddRange(new ColumnHeader[]
			{
				this.columnHeader5,
				this.columnHeader1
			});
			this.lvProducts.GridLines = true;
			this.lvProducts.Location = new System.Drawing.Point(16, 20);
			this.lvProducts.MultiSelect = false;
			this.lvProducts.Name = "lvProducts";
			this.lvProducts.Size = new System.Drawing.Size(545, 322);
			this.lvProducts.TabIndex = 12;
			this.lvProducts.UseCompatibleStateImageBehavior = false;
			this.lvProducts.View = System.Windows.Forms.View.Details;
			this.columnHeader5.Text = "商品名称";
			this.columnHeader5.Width = 394;
			this.columnHeader1.Text = "商品价格";
			this.columnHeader1.Width = 83;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(602, 567);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnImport);
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.groupBox1);
			base.MaximizeBox = false;
			base.MaximumSize = new System.Drawing.Size(610, 601);
			base.MinimizeBox = false;
			base.Name = "FromEbayForm";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			this.Text = "从易趣CSV文件导入";
			base.Load += new System.EventHandler(this.FromEbayForm_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
		/// <summary>
		/// shopName is the key passed to every LocalHelper and ShopHelper lookup and to AddProduct.
		/// </summary>
		public FromEbayForm(string shopName)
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
		/// Adds descendants depth-first in DisplaySequence order, adding four spaces of indent per
		/// level; for example, root A with child B and grandchild C lists as "A", "    B", "
		/// C".
		/// </summary>
		private void AddChildCategories(IList<CategoryInfo> dataSource, DataTable categories, int parentCategoryId, string prefix)
		{
			DataRow[] rows = categories.Select("ParentCategoryId = " + parentCategoryId, "DisplaySequence ASC");
			if (rows != null && rows.Length != 0)
			{
				for (int i = 0; i < rows.Length; i++)
				{
					DataRow row = rows[i];
					dataSource.Add(new CategoryInfo(Convert.ToInt32(row["CategoryId"]), prefix + (string)row["CategoryName"]));
					this.AddChildCategories(dataSource, categories, Convert.ToInt32(row["CategoryId"]), prefix + "    ");
				}
			}
		}
		private IList<CategoryInfo> GetCategoryDatasource()
		{
			IList<CategoryInfo> dataSource = new List<CategoryInfo>();
			// The id-0 entry comes first, so leaving it selected gives CategoryId 0.
			dataSource.Add(new CategoryInfo(0, "无"));
			DataTable categories = ShopHelper.GetCategories(this.currentShopname);
			DataRow[] rows = categories.Select("Depth = 1", "DisplaySequence ASC");
			for (int i = 0; i < rows.Length; i++)
			{
				DataRow row = rows[i];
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
		private void FromEbayForm_Load(object sender, EventArgs e)
		{
			this.shop = LocalHelper.GetShopInfo(this.currentShopname);
			// With no shop record the form closes before any file is read.
			if (this.shop == null)
			{
				MessageBox.Show("当前店铺不存在或已被删除，导入窗口将自动关闭!", "导入", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				base.Close();
				return;
			}
			this.openCSVDialog.Filter = "csv(*.csv)|*.csv";
			DialogResult dialogResult = this.openCSVDialog.ShowDialog();
			// Cancelling the file dialog closes the form before the drop-downs are filled.
			if (dialogResult != DialogResult.OK)
			{
				base.Close();
				return;
			}
			// The lists are filled and csvFilename is assigned before LoadProducts runs, because
			// the parse reads csvFilename.
			this.InitBrandCategories();
			this.InitCategories();
			this.InitProductTypes();
			this.InitSuppliers();
			this.csvFilename = this.openCSVDialog.FileName;
			this.LoadProducts();
		}
		private void LoadProducts()
		{
			IList<ProductInfo> products = this.ParseProductList();
			foreach (ProductInfo product in products)
			{
				ListViewItem item = new ListViewItem(new string[]
				{
					product.ProductName,
					product.SalePrice.ToString("F", CultureInfo.InvariantCulture)
				});
				this.lvProducts.Items.Add(item);
			}
		}
		private IList<ProductInfo> ParseProductList()
		{
			string record = "";
			IList<ProductInfo> products = new List<ProductInfo>();
			ProductInfo product = null;
			using (StreamReader streamReader = new StreamReader(this.csvFilename, Encoding.Default))
			{
				// The first line is a header and is skipped.
				streamReader.ReadLine();
				int skuSuffix = 0;
				int recordCount = 0;
				// One generator for the whole file: generators made in quick succession share
				// their time seed and give the same digits.
				Random random = new Random();
				while (!streamReader.EndOfStream)
				{
					// Lines are joined with no separator, so one record can span several physical
					// lines, and line breaks inside it are dropped.
					record += streamReader.ReadLine();
					skuSuffix++;
					// A record ends only when the joined text ends with this suffix; trailing text
					// without it at end of file is discarded.
					if (record.EndsWith(",,0,0,0,0,0"))
					{
						product = this.ParseProduct(record);
						if (product != null)
						{
							// The SKU is five random digits, each 0 to 8, followed by skuSuffix,
							// which is the record index plus that record's line count; for example,
							// the first record over 3 lines gets a suffix of 3.
							product.SKU = string.Format("{0}{1}", random.Next(9).ToString() + random.Next(9) + random.Next(9) + random.Next(9) + random.Next(9), skuSuffix);
							products.Add(product);
						}
						record = "";
						recordCount++;
						skuSuffix = recordCount;
					}
				}
			}
			return products;
		}
		private ProductInfo ParseProduct(string row)
		{
			// Every comma splits, including commas inside quotes, so the name and description are
			// rebuilt from pieces.
			string[] fields = row.Split(',');
			int afterNameIndex = 1;
			string productName = this.Unquote(fields[0]);
			int parsed;
			// Name pieces are rejoined with commas until a field parses as an integer; for
			// example, "A and B" pieces give "A,B", and afterNameIndex then indexes that integer
			// field.
			while (!int.TryParse(this.Unquote(fields[afterNameIndex]), out parsed))
			{
				productName = productName + "," + this.Unquote(fields[afterNameIndex]);
				afterNameIndex++;
			}
			// Description pieces start six fields after that integer and run up to 82 fields
			// before the end, concatenated without commas.
			int descriptionIndex = afterNameIndex + 5;
			string description = this.Unquote(fields[descriptionIndex]);
			descriptionIndex++;
			while (descriptionIndex < fields.Length - 82)
			{
				description += this.Unquote(fields[descriptionIndex]);
				descriptionIndex++;
			}
			ProductInfo product = new ProductInfo();
			product.AddedDate = DateTime.UtcNow;
			product.BrandId = this.brandId;
			product.CategoryId = this.categoryId;
			product.TypeId = this.typeId;
			if (!string.IsNullOrEmpty(description))
			{
				// Doubled quotes become single quotes.
				product.Description = description.Replace("\"\"", "\"");
			}
			product.Hotsale = this.chkHot.Checked;
			product.InFocusImageUrl = this.Unquote(fields[descriptionIndex + 4]);
			if (!string.IsNullOrEmpty(product.InFocusImageUrl))
			{
				// The last three characters of the image field are cut off.
				product.InFocusImageUrl = product.InFocusImageUrl.Substring(0, product.InFocusImageUrl.Length - 3);
			}
			product.Latest = this.chkNew.Checked;
			product.ProductName = productName;
			product.Recommended = this.chkCommend.Checked;
			// Parsed with the invariant culture, as the export writes it, and throws if the field
			// is not a number.
			product.SalePrice = decimal.Parse(this.Unquote(fields[afterNameIndex + 4]), CultureInfo.InvariantCulture);
			product.SpecialOffer = this.chkSpec.Checked;
			// Stock stays null when the field is empty once unquoted.
			if (!string.IsNullOrEmpty(this.Unquote(fields[afterNameIndex + 1])))
			{
				product.Stock = int.Parse(this.Unquote(fields[afterNameIndex + 1]));
			}
			product.SupplierId = this.supplierId;
			product.ThumbnailsUrl = product.InFocusImageUrl;
			// Upselling is the inverse of the stock checkbox.
			product.Upselling = !this.chkStock.Checked;
			product.DataFrom = ProductFrom.Ebay;
			return product;
		}
		/// <summary>
		/// Removes at most one leading quote and one trailing quote.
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
		private void btnImport_Click(object sender, EventArgs e)
		{
			// A null SelectedValue converts to 0.
			this.categoryId = Convert.ToInt32(this.dropCategories.SelectedValue);
			this.brandId = Convert.ToInt32(this.dropBrandCategories.SelectedValue);
			this.supplierId = Convert.ToInt32(this.dropSuppliers.SelectedValue);
			this.typeId = Convert.ToInt32(this.dropProductTypes.SelectedValue);
			IList<ProductInfo> products = this.ParseProductList();
			foreach (ProductInfo product in products)
			{
				ShopHelper.AddProduct(this.currentShopname, product);
			}
			// Owner must be a MainForm, or this cast throws.
			MainForm mainForm = (MainForm)base.Owner;
			mainForm.LoadProducts();
			base.Close();
		}
	}
}
