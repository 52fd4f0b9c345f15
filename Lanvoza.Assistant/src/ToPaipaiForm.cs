/*
 * Collects the listing options of the Paipai CSV format for the product rows handed to the
 * constructor and passes them, with the product ids and output paths in a folder the user picks,
 * to the shop helper's save routine. The constructor only stores the shop name and rows. The Load
 * handler looks up the shop and closes the dialog if it is missing. Otherwise it fills the five
 * drop-downs from code/name lists and copies the rows into the list view and the id list. The
 * sale-type and freight choices enable or disable the matching inputs. Export validates only
 * those inputs, builds the settings, asks for a folder, derives the file names, saves and closes.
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
    /// Pressing Enter runs the export, because btnExport is the AcceptButton; Escape and the cancel
    /// button close the dialog, because btnCancel is the CancelButton and carries
    /// DialogResult.Cancel.
    /// </summary>
    public class ToPaipaiForm : Form
    {
        private IContainer components;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Button btnExport;
        private Button btnCancel;
        /// <summary>
        /// Each item's Tag holds the product id as an int, but export reads the ids from
        /// productList, not from these items.
        /// </summary>
        private ListView lvProducts;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader1;
        private ComboBox dropSaleType;
        private Label label2;
        private ComboBox dropNewOld;
        private Label label1;
        private ComboBox dropDay;
        private Label label3;
        private TextBox txtAddMoney;
        private Label label6;
        private ComboBox dropFreight;
        private Label label7;
        private ComboBox dropPayment;
        private Label label8;
        private TextBox txtPostFee;
        private Label label9;
        private TextBox txtKuaidiFee;
        private Label label11;
        private CheckBox chkTenpay;
        private CheckBox chkFapiao;
        private CheckBox chkBaoxiu;
        private CheckBox chkChongfa;
        private CheckBox chkUpselling;
        private CheckBox chkCommend;
        private FolderBrowserDialog exportFolderBrowser;

        /// <summary>
        /// Used twice: to look up the shop on load, and to pass to the save routine at export.
        /// </summary>
        private string currentShopname;
        /// <summary>
        /// Only checked for null on load.
        /// </summary>
        private ShopInfo shop;
        /// <summary>
        /// Read only by LoadProductList, which looks up cells by the names colProductId,
        /// colProductName and colSalePrice, so the grid behind these rows must have those columns.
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

        /// <summary>
        /// The two drop-down change handlers are attached here, before Load binds any data, so the
        /// binding itself runs them and the enabled state of the inputs matches the first
        /// selections.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new System.Windows.Forms.GroupBox();
            lvProducts = new System.Windows.Forms.ListView();
            columnHeader4 = new System.Windows.Forms.ColumnHeader();
            columnHeader5 = new System.Windows.Forms.ColumnHeader();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            groupBox2 = new System.Windows.Forms.GroupBox();
            chkCommend = new System.Windows.Forms.CheckBox();
            chkUpselling = new System.Windows.Forms.CheckBox();
            chkChongfa = new System.Windows.Forms.CheckBox();
            chkBaoxiu = new System.Windows.Forms.CheckBox();
            chkFapiao = new System.Windows.Forms.CheckBox();
            chkTenpay = new System.Windows.Forms.CheckBox();
            txtKuaidiFee = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            txtPostFee = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            dropPayment = new System.Windows.Forms.ComboBox();
            label7 = new System.Windows.Forms.Label();
            dropFreight = new System.Windows.Forms.ComboBox();
            txtAddMoney = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            dropDay = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            dropNewOld = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            dropSaleType = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            btnExport = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            exportFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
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
            // groupBox2
            // 
            groupBox2.Controls.Add(this.chkCommend);
            groupBox2.Controls.Add(this.chkUpselling);
            groupBox2.Controls.Add(this.chkChongfa);
            groupBox2.Controls.Add(this.chkBaoxiu);
            groupBox2.Controls.Add(this.chkFapiao);
            groupBox2.Controls.Add(this.chkTenpay);
            groupBox2.Controls.Add(this.txtKuaidiFee);
            groupBox2.Controls.Add(this.label11);
            groupBox2.Controls.Add(this.txtPostFee);
            groupBox2.Controls.Add(this.label9);
            groupBox2.Controls.Add(this.label8);
            groupBox2.Controls.Add(this.dropPayment);
            groupBox2.Controls.Add(this.label7);
            groupBox2.Controls.Add(this.dropFreight);
            groupBox2.Controls.Add(this.txtAddMoney);
            groupBox2.Controls.Add(this.label6);
            groupBox2.Controls.Add(this.dropDay);
            groupBox2.Controls.Add(this.label3);
            groupBox2.Controls.Add(this.dropNewOld);
            groupBox2.Controls.Add(this.label1);
            groupBox2.Controls.Add(this.dropSaleType);
            groupBox2.Controls.Add(this.label2);
            groupBox2.Location = new System.Drawing.Point(12, 295);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(578, 238);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "导出选项";
            // 
            // chkCommend
            // 
            chkCommend.AutoSize = true;
            chkCommend.Location = new System.Drawing.Point(217, 213);
            chkCommend.Name = "chkCommend";
            chkCommend.Size = new System.Drawing.Size(72, 16);
            chkCommend.TabIndex = 21;
            chkCommend.Text = "橱窗推荐";
            chkCommend.UseVisualStyleBackColor = true;
            // 
            // chkUpselling
            // 
            chkUpselling.AutoSize = true;
            chkUpselling.Checked = true;
            chkUpselling.CheckState = System.Windows.Forms.CheckState.Checked;
            chkUpselling.Location = new System.Drawing.Point(16, 213);
            chkUpselling.Name = "chkUpselling";
            chkUpselling.Size = new System.Drawing.Size(72, 16);
            chkUpselling.TabIndex = 20;
            chkUpselling.Text = "上架销售";
            chkUpselling.UseVisualStyleBackColor = true;
            // 
            // chkChongfa
            // 
            chkChongfa.AutoSize = true;
            chkChongfa.Location = new System.Drawing.Point(411, 191);
            chkChongfa.Name = "chkChongfa";
            chkChongfa.Size = new System.Drawing.Size(72, 16);
            chkChongfa.TabIndex = 19;
            chkChongfa.Text = "自动重发";
            chkChongfa.UseVisualStyleBackColor = true;
            // 
            // chkBaoxiu
            // 
            chkBaoxiu.AutoSize = true;
            chkBaoxiu.Location = new System.Drawing.Point(217, 191);
            chkBaoxiu.Name = "chkBaoxiu";
            chkBaoxiu.Size = new System.Drawing.Size(60, 16);
            chkBaoxiu.TabIndex = 18;
            chkBaoxiu.Text = "有保修";
            chkBaoxiu.UseVisualStyleBackColor = true;
            // 
            // chkFapiao
            // 
            chkFapiao.AutoSize = true;
            chkFapiao.Location = new System.Drawing.Point(16, 191);
            chkFapiao.Name = "chkFapiao";
            chkFapiao.Size = new System.Drawing.Size(60, 16);
            chkFapiao.TabIndex = 17;
            chkFapiao.Text = "有发票";
            chkFapiao.UseVisualStyleBackColor = true;
            // 
            // chkTenpay
            // 
            chkTenpay.AutoSize = true;
            chkTenpay.Location = new System.Drawing.Point(411, 123);
            chkTenpay.Name = "chkTenpay";
            chkTenpay.Size = new System.Drawing.Size(84, 16);
            chkTenpay.TabIndex = 12;
            chkTenpay.Text = "支持财付通";
            chkTenpay.UseVisualStyleBackColor = true;
            // 
            // txtKuaidiFee
            // 
            txtKuaidiFee.Location = new System.Drawing.Point(218, 164);
            txtKuaidiFee.Name = "txtKuaidiFee";
            txtKuaidiFee.Size = new System.Drawing.Size(100, 21);
            txtKuaidiFee.TabIndex = 16;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(216, 149);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(41, 12);
            label11.TabIndex = 15;
            label11.Text = "快递：";
            // 
            // txtPostFee
            // 
            txtPostFee.Location = new System.Drawing.Point(16, 164);
            txtPostFee.Name = "txtPostFee";
            txtPostFee.Size = new System.Drawing.Size(100, 21);
            txtPostFee.TabIndex = 14;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(14, 149);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(41, 12);
            label9.TabIndex = 13;
            label9.Text = "平邮：";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(215, 108);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(65, 12);
            label8.TabIndex = 10;
            label8.Text = "付款方式：";
            // 
            // dropPayment
            // 
            dropPayment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            dropPayment.FormattingEnabled = true;
            dropPayment.Location = new System.Drawing.Point(217, 123);
            dropPayment.Name = "dropPayment";
            dropPayment.Size = new System.Drawing.Size(121, 20);
            dropPayment.TabIndex = 11;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(14, 108);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(65, 12);
            label7.TabIndex = 8;
            label7.Text = "运费承担：";
            // 
            // dropFreight
            // 
            dropFreight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            dropFreight.FormattingEnabled = true;
            dropFreight.Location = new System.Drawing.Point(16, 123);
            dropFreight.Name = "dropFreight";
            dropFreight.Size = new System.Drawing.Size(121, 20);
            dropFreight.TabIndex = 9;
            dropFreight.SelectedIndexChanged += new System.EventHandler(this.dropFreight_SelectedIndexChanged);
            // 
            // txtAddMoney
            // 
            txtAddMoney.Location = new System.Drawing.Point(16, 82);
            txtAddMoney.Name = "txtAddMoney";
            txtAddMoney.Size = new System.Drawing.Size(100, 21);
            txtAddMoney.TabIndex = 7;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(14, 67);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(65, 12);
            label6.TabIndex = 6;
            label6.Text = "加价幅度：";
            // 
            // dropDay
            // 
            dropDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            dropDay.FormattingEnabled = true;
            dropDay.Location = new System.Drawing.Point(411, 42);
            dropDay.Name = "dropDay";
            dropDay.Size = new System.Drawing.Size(121, 20);
            dropDay.TabIndex = 5;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(409, 27);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(53, 12);
            label3.TabIndex = 4;
            label3.Text = "有效期：";
            // 
            // dropNewOld
            // 
            dropNewOld.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            dropNewOld.FormattingEnabled = true;
            dropNewOld.Location = new System.Drawing.Point(217, 42);
            dropNewOld.Name = "dropNewOld";
            dropNewOld.Size = new System.Drawing.Size(121, 20);
            dropNewOld.TabIndex = 3;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(215, 27);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(65, 12);
            label1.TabIndex = 2;
            label1.Text = "新旧程度：";
            // 
            // dropSaleType
            // 
            dropSaleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            dropSaleType.FormattingEnabled = true;
            dropSaleType.Location = new System.Drawing.Point(16, 42);
            dropSaleType.Name = "dropSaleType";
            dropSaleType.Size = new System.Drawing.Size(121, 20);
            dropSaleType.TabIndex = 1;
            dropSaleType.SelectedIndexChanged += new System.EventHandler(this.dropSaleType_SelectedIndexChanged);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(14, 27);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(65, 12);
            label2.TabIndex = 0;
            label2.Text = "出售方式：";
            // 
            // btnExport
            // 
            btnExport.Location = new System.Drawing.Point(423, 539);
            btnExport.Name = "btnExport";
            btnExport.Size = new System.Drawing.Size(75, 23);
            btnExport.TabIndex = 2;
            btnExport.Text = "导出(&E)";
            btnExport.UseVisualStyleBackColor = true;
            btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(515, 539);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "取消(&C)";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // ToPaipaiForm
            // 
            AcceptButton = btnExport;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(602, 567);
            Controls.Add(btnCancel);
            Controls.Add(btnExport);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(610, 601);
            MinimizeBox = false;
            Name = "ToPaipaiForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "导出到拍拍CSV文件";
            Load += new System.EventHandler(this.ToPaipaiForm_Load);
            groupBox1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The rows are not read until Load runs, so the caller's list must still hold them when
        /// the form is shown.
        /// </summary>
        public ToPaipaiForm(string shopName, IList<DataGridViewRow> selectedRows)
        {
            InitializeComponent();
            currentShopname = shopName;
            this.selectedRows = selectedRows;
        }

        /// <summary>
        /// Binding the list selects index 0 (auction); choosing code "2" then moves the selection
        /// to the fixed price, and the change handler disables the bid-step input.
        /// </summary>
        private void InitSaleType()
        {
            this.dropSaleType.DataSource = this.GetSaleTypeDataSource();
            this.dropSaleType.ValueMember = "Code";
            this.dropSaleType.DisplayMember = "Name";
            // Selecting by value matches against the Code property named in ValueMember, so this
            // line must come after ValueMember is set.
            this.dropSaleType.SelectedValue = "2";
        }

        /// <summary>
        /// The change handler and export test SelectedIndex 0 for the auction entry.
        /// </summary>
        private IList<EnumData> GetSaleTypeDataSource()
        {
            // Entries must stay in this order, because the handler and export test only the
            // position (index 0 for auction), not the code.
            IList<EnumData> list = new List<EnumData>();
            list.Add(new EnumData("1", "拍卖"));
            list.Add(new EnumData("2", "一口价"));
            return list;
        }

        private void InitXinjiu()
        {
            // Binding selects index 0, so code "1" is the default, and export sends that code as a
            // string.
            this.dropNewOld.DataSource = this.GetXinjiuDataSource();
            this.dropNewOld.ValueMember = "Code";
            this.dropNewOld.DisplayMember = "Name";
        }

        private IList<EnumData> GetXinjiuDataSource()
        {
            IList<EnumData> list = new List<EnumData>();
            list.Add(new EnumData("1", "全新"));
            list.Add(new EnumData("2", "二手"));
            list.Add(new EnumData("3", "闲置"));
            return list;
        }

        private void InitDays()
        {
            // Binding selects "7" first, so a seven-day period is the default.
            this.dropDay.DataSource = this.GetDayDataSource();
            this.dropDay.ValueMember = "Code";
            this.dropDay.DisplayMember = "Name";
        }

        /// <summary>
        /// Export turns the selected code into an int with int.Parse, so every code here must be a
        /// plain integer string.
        /// </summary>
        private IList<EnumData> GetDayDataSource()
        {
            IList<EnumData> list = new List<EnumData>();
            list.Add(new EnumData("7", "7天"));
            list.Add(new EnumData("14", "14天"));
            return list;
        }

        private void InitFreight()
        {
            // Binding selects index 0, the buyer-pays entry, so the fee boxes start enabled.
            this.dropFreight.DataSource = this.GetFreightDataSource();
            this.dropFreight.ValueMember = "Code";
            this.dropFreight.DisplayMember = "Name";
        }

        /// <summary>
        /// Index 0 is the entry that enables and requires the fee boxes, both in the change
        /// handler and in export.
        /// </summary>
        private IList<EnumData> GetFreightDataSource()
        {
            IList<EnumData> list = new List<EnumData>();
            list.Add(new EnumData("1", "买家承担"));
            list.Add(new EnumData("2", "卖家承担"));
            return list;
        }

        private void InitPayment()
        {
            // Codes here start at "0" rather than "1"; export passes the selected code unchanged
            // as a string, with "0" as the default.
            this.dropPayment.DataSource = this.GetPaymentDataSource();
            this.dropPayment.ValueMember = "Code";
            this.dropPayment.DisplayMember = "Name";
        }

        private IList<EnumData> GetPaymentDataSource()
        {
            IList<EnumData> list = new List<EnumData>();
            list.Add(new EnumData("0", "款到发货"));
            list.Add(new EnumData("1", "货到付款"));
            list.Add(new EnumData("2", "见商品描述"));
            return list;
        }

        private void ToPaipaiForm_Load(object sender, EventArgs e)
        {
            this.shop = LocalHelper.GetShopInfo(this.currentShopname);
            if (this.shop == null)
            {
                // Nothing is bound before this check, so the early return keeps the drop-downs and
                // the product list from being filled for a form that is already closing.
                MessageBox.Show("当前店铺不存在或已被删除，导出窗口将自动关闭!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.Close();
                return;
            }

            // Every Init call binds its list and leaves the first entry selected, except sale
            // type, which moves to the fixed-price entry.
            this.InitSaleType();
            this.InitXinjiu();
            this.InitDays();
            this.InitFreight();
            this.InitPayment();

            LoadProductList();
        }

        private void LoadProductList()
        {
            this.productList = new List<int>();
            foreach (DataGridViewRow row in this.selectedRows)
            {
                // The three strings follow the column order: id, name, sale price.
                ListViewItem item = new ListViewItem(new string[] {
                    row.Cells["colProductId"].Value.ToString(),
                    row.Cells["colProductName"].Value.ToString(),
                    row.Cells["colSalePrice"].Value.ToString()
                });
                // Convert.ToInt32 accepts either a number or numeric text in the cell; for example
                // 105 and "105" both give 105.
                item.Tag = Convert.ToInt32(row.Cells["colProductId"].Value);
                this.lvProducts.Items.Add(item);
                // The id is added once per row, in grid order, so productList has as many entries
                // as selectedRows, including any duplicates.
                this.productList.Add(Convert.ToInt32(row.Cells["colProductId"].Value));
            }
        }

        /// <summary>
        /// Only the auction entry (index 0) enables the bid step.
        /// </summary>
        private void dropSaleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.txtAddMoney.Enabled = this.dropSaleType.SelectedIndex == 0;
        }

        /// <summary>
        /// Only index 0 enables the fee boxes; any other choice leaves both fees at 0 at export.
        /// </summary>
        private void dropFreight_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.txtPostFee.Enabled = this.dropFreight.SelectedIndex == 0;
            this.txtKuaidiFee.Enabled = this.dropFreight.SelectedIndex == 0;
        }

        /// <summary>
        /// All checks run before the folder prompt, so bad input is caught before the user picks a
        /// folder.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Starts at 1 so that fixed-price exports still carry a bid step; it is replaced only
            // when the auction entry is selected.
            decimal addMoney = 1;
            if (this.dropSaleType.SelectedIndex == 0)
            {
                // Parsing uses the current culture's number format; for example "2.5" gives 2.5
                // where the decimal point is the separator.
                if (!decimal.TryParse(this.txtAddMoney.Text.Trim(), out addMoney))
                {
                    MessageBox.Show("请输入有效的加价幅度!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.txtAddMoney.Focus();
                    return;
                }
            }

            // These defaults stay at 0 whenever the seller-pays entry is selected, because nothing
            // below then touches them.
            decimal postMoney = 0;
            decimal kuaidiMoney = 0;
            if (this.dropFreight.SelectedIndex == 0)
            {
                // One valid fee is enough; both are parsed again below, and a box that does not
                // parse ends as 0.
                if (!decimal.TryParse(this.txtPostFee.Text.Trim(), out postMoney)
                    && !decimal.TryParse(this.txtKuaidiFee.Text.Trim(), out kuaidiMoney))
                {
                    MessageBox.Show("您选择了买家承担运费，您至少需要设置一种运费!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.txtPostFee.Focus();
                    return;
                }
                // Example: an empty post box and a courier box of "8" pass the check and end as
                // postMoney 0 and kuaidiMoney 8.
                decimal.TryParse(this.txtPostFee.Text.Trim(), out postMoney);
                decimal.TryParse(this.txtKuaidiFee.Text.Trim(), out kuaidiMoney);
            }

            PaipaiSettings settings = new PaipaiSettings();
            // SelectedValue returns the Code string, because ValueMember is "Code"; so this is "1"
            // or "2", not the display name.
            settings.SaleType = this.dropSaleType.SelectedValue.ToString();
            settings.NewOld = this.dropNewOld.SelectedValue.ToString();
            // The day code is parsed to a number; for example "14" gives 14.
            settings.Day = int.Parse(this.dropDay.SelectedValue.ToString());
            settings.AddMoney = addMoney;
            settings.Freight = this.dropFreight.SelectedValue.ToString();
            settings.Payment = this.dropPayment.SelectedValue.ToString();
            settings.SupportTenpay = this.chkTenpay.Checked;
            settings.PostMoney = postMoney;
            settings.KuaidiMoney = kuaidiMoney;
            settings.Fapiao = this.chkFapiao.Checked;
            settings.Baoxiu = this.chkBaoxiu.Checked;
            settings.Chongfa = this.chkChongfa.Checked;
            settings.UpSelling = this.chkUpselling.Checked;
            settings.Commend = this.chkCommend.Checked;

            // Cancelling the folder prompt returns and leaves the dialog open with all inputs
            // intact.
            if (this.exportFolderBrowser.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // The time is read once, so every part of the file name comes from the same moment.
            DateTime now = DateTime.Now;
            string folderName = this.exportFolderBrowser.SelectedPath;
            // FromPaipaiForm looks for the pictures in the images folder beside the CSV.
            string paipaiCsvFilePath = folderName + string.Format("/pp{0}{1}{2}{3}{4}{5}.csv", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            string imageFolderPath = folderName + "/images";
            string descFilePath = folderName + "/说明.txt";

            // The three paths are built by appending "/" segments to the chosen folder.
            ShopHelper.SaveToPaipaiCSV(settings, this.currentShopname, this.productList, folderName, paipaiCsvFilePath, imageFolderPath, descFilePath);
            // The form closes as soon as the save call returns.
            this.Close();
        }
    }
}
