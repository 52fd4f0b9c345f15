/*
 * Edits one chosen attribute across a set of products picked in a grid, for a single shop. The
 * caller passes the shop name, the selected grid rows and an UpdateType. On load, ShowTabPageForUpdateType keeps
 * only the tab page that fits that type and sets its captions, and then the product IDs are read
 * from the rows into productList. On confirm, btnSave_Click routes by the same UpdateType to one
 * update method. That method checks the entered text and hands productList, the value or operator
 * and factor, and the shop name to ShopHelper. A positive result reloads the owner's product list
 * and closes the dialog; any other result leaves it open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;

namespace Lanvoza.Assistant
{
    /// <summary>
    /// One dialog instance serves exactly one UpdateType for its whole life. The type is fixed in
    /// the constructor and read both when the page is built and when saving, so both switches must
    /// cover the same cases.
    /// </summary>
    public class UpdateProductsForm : Form
    {
        
        #region 字段

        /// <summary>
        /// Shop name passed unchanged to every ShopHelper call, so all updates and the category
        /// list are scoped to this one shop.
        /// </summary>
        private string currentShopname;
        /// <summary>
        /// Rows are read only once, in the Load handler, to build productList; after that the
        /// update methods use productList alone.
        /// </summary>
        private IList<DataGridViewRow> selectedRows;
        /// <summary>
        /// Product IDs taken from the colProductId cell of each selected row, in row order; it is
        /// empty until the Load handler runs.
        /// </summary>
        private IList<int> productList;
        private UpdateType updateType;

        #region 价格类型
        /// <summary>
        /// These three strings are the price-field identifiers passed to ShopHelper, both as the
        /// field to change and, through GetPriceType, as the price picked in cobPriceType.
        /// </summary>
        const string COSTPRICE = "CostPrice";
        const string SALEPRICE = "SalePrice";
        const string MARKETPRICE = "MarketPrice";
        #endregion

        #endregion

        #region 构造函数
        /// <summary>
        /// 批量修改页面
        /// </summary>
        public UpdateProductsForm(string shopName, IList<DataGridViewRow> selectedRows, UpdateType updateType)
        {
            // InitializeComponent must run first, because every later line and ShowTabPageForUpdateType touch
            // controls it creates.
            InitializeComponent();
            productList = new List<int>();
            this.currentShopname = shopName;
            this.selectedRows = selectedRows;
            this.updateType = updateType;

            // Disabling maximize keeps the fixed pixel layout set in InitializeComponent from
            // being stretched.
            this.MaximizeBox = false;
        }
        #endregion

        #region 读取分类

        private void UpdateProductsForm_Load(object sender, EventArgs e)
        {
            // Preselects "+" so comFormula.Text is never empty; GetComputerType treats any text
            // other than "+", "-" or "*" as division.
            this.comFormula.SelectedIndex = 0;

            //初始化商品信息
            ShowTabPageForUpdateType();

            foreach (DataGridViewRow item in selectedRows)
            {
                // Convert.ToInt32 on the cell value: a null cell gives 0 and non-numeric content
                // throws, so the grid is expected to hold integer IDs here.
                productList.Add(Convert.ToInt32(item.Cells["colProductId"].Value));
            }
        }
        private void LoadCategories()
        {
            // The DisplayMember and ValueMember set next replace the designer's values;
            // UpdateCategory reads SelectedValue, which comes from the CategoryId member of each
            // item.
            this.dropCategories.DataSource = ShopHelper.GetCategoryDatasource(this.currentShopname, "无分类");
            this.dropCategories.DisplayMember = "Name";
            this.dropCategories.ValueMember = "CategoryId";
        }

        #endregion

        #region 窗口信息
        /// <summary>
        /// 控制计算方式显示规则
        /// </summary>
        /// <param name="isPrice">计算方式页面显示规则</param>
        private void ShowComputerType(bool isPrice)
        {
            // The two radio buttons choose the mode: "new value" enables only txtNewData, and
            // "formula" enables the operator, factor and price-type inputs while disabling
            // txtNewData.
            if (this.radNewData.Checked)
            {
                this.txtNewData.Enabled=true;
                this.comFormula.Enabled = false;
                this.txtData.Enabled = false;
                this.cobPriceType.Enabled = false;
            }
            else
            {
                this.comFormula.Enabled = true;
                this.txtData.Enabled = true;
                this.cobPriceType.Enabled = true;
                this.txtNewData.Enabled = false;
            }
            // For stock and weight, isPrice is false, so the price-type box is hidden and the
            // controls after it are shifted left to close the gap.
            this.cobPriceType.Visible = isPrice;
            Point cobPoint = this.cobPriceType.Location;
            Point comPoint =this.comFormula.Location;
            // Both points are taken before anything moves. With the designer layout, cobPriceType
            // sits at (127,98) and comFormula at (196,98), so comFormula moves to (127,98) and
            // txtData to (196,98).
            cobPoint = new Point(cobPoint.X, this.cobPriceType.Location.Y);
            comPoint = new Point(comPoint.X, this.comFormula.Location.Y);
            if (!isPrice)
            {
                // Width 128 makes txtNewData end where txtData now ends: 127 + 128 = 255, against
                // 196 + 73 = 269 for the shifted factor box.
                this.txtNewData.Width = 128;
                this.comFormula.Location = cobPoint;
                this.txtData.Location = comPoint;
            }
        }
        /// <summary>
        /// 控制使用公式方式和最新数值方式
        /// </summary>
        private void RadioButtonShowComputerType(bool isPrice)
        {
            // Same enable rules as ShowComputerType but without moving controls, so toggling modes
            // after load does not shift the layout a second time.
            if (this.radNewData.Checked)
            {
                this.txtNewData.Enabled = true;
                this.comFormula.Enabled = false;
                this.txtData.Enabled = false;
                this.cobPriceType.Enabled = false;
            }
            else
            {
                this.comFormula.Enabled = true;
                this.txtData.Enabled = true;
                this.cobPriceType.Enabled = true;
                this.txtNewData.Enabled = false;
            }
            // Visibility is passed in from cobPriceType.Visible itself, so a box hidden for stock
            // or weight stays hidden.
            this.cobPriceType.Visible = isPrice;
        }

        /// <summary>
        /// 根据修改类型，显示选项卡
        /// </summary>
        private void ShowTabPageForUpdateType()
        {
            // Each case removes the two tab pages it does not need by their Name key and sets
            // captions. The remaining page becomes the only tab, so its controls are the ones read
            // on save.
            switch (updateType)
            {
                    #region 修改分类

                case UpdateType.Category:
                    {
                        this.Text = "批量修改商品分类";
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageBool");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageData");
                        this.tabControlUpdate.TabPages["tabPageCategory"].Text = "商品分类";
                        // Categories are loaded only for this type, so dropCategories has no data
                        // source in any other mode.
                        LoadCategories();
                    }
                    break;

                    #endregion

                    #region 修改成本
                case UpdateType.CostPrice:
                    {
                        this.Text = "批量修改成本价";
                        this.lblNewData.Text     = "将选中商品成本价调整为这里设定的数值";
                        this.lblUserFormula.Text = "将选中商品成本价调整为按公式加减乘除一个系数";

                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageBool");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageCategory");
                        this.tabControlUpdate.TabPages["tabPageData"].Text = "成本价";
                        // Price modes call ShowComputerType(true); the cobPriceType text set next
                        // selects the matching item of the drop-down list. The base price
                        // therefore starts as the field being edited, for example 成本价 when editing
                        // the cost price.
                        this.ShowComputerType(true);
                        this.cobPriceType.Text = "成本价";
                    }
                    break;
                    #endregion

                    #region 修改市场
                case UpdateType.MarketPrice:
                    {
                        this.Text = "批量修改市场价";
                        this.lblNewData.Text     = "将选中商品市场价调整为这里设定的数值";
                        this.lblUserFormula.Text = "将选中商品市场价调整为按公式加减乘除一个系数";
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageBool");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageCategory");
                        this.tabControlUpdate.TabPages["tabPageData"].Text = "市场价";
                        this.ShowComputerType(true);
                        this.cobPriceType.Text = "市场价";
                    }
                    break;
                    #endregion

                    #region 修改一口价
                case UpdateType.SalePrice:
                    {
                        this.Text = "批量修改一口价";

                        this.lblNewData.Text     = "将选中商品一口价调整为这里设定的数值";
                        this.lblUserFormula.Text = "将选中商品一口价调整为按公式加减乘除一个系数";
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageBool");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageCategory");
                        this.tabControlUpdate.TabPages["tabPageData"].Text = "一口价";
                        this.ShowComputerType(true);
                        this.cobPriceType.Text = "一口价";
                    }
                    break;
                    #endregion

                    #region 修改库存
                case UpdateType.Stock:
                    {
                        this.Text = "批量修改库存";

                        this.lblNewData.Text = "将选中商品库存调整为这里设定的数值";
                        this.lblUserFormula.Text = "将选中商品库存调整为按公式加减乘除一个系数";
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageBool");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageCategory");
                        this.tabControlUpdate.TabPages["tabPageData"].Text = "库存";
                        // Stock has no price base, so the price-type selector is hidden and the
                        // layout compacted.
                        ShowComputerType(false);
                    }
                    break;
                    #endregion

                    #region 修改重量
                case UpdateType.Weight:
                    {
                        this.Text = "批量修改重量";

                        this.lblNewData.Text = "将选中商品重量调整为这里设定的数值";
                        this.lblUserFormula.Text = "将选中商品重量调整为按公式加减乘除一个系数";
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageBool");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageCategory");
                        this.tabControlUpdate.TabPages["tabPageData"].Text = "重量";
                        ShowComputerType(false);
                    }
                    break;
                    #endregion

                    #region 是否热卖
                case UpdateType.Hotsale:
                    {
                        this.Text = "批量修改是否执卖";

                        // Yes/no modes keep only tabPageBool; the saved value is radYes.Checked,
                        // and radYes starts checked, so the default sent is true.
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageData");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageCategory");
                        this.tabControlUpdate.TabPages["tabPageBool"].Text = "是否热卖";
                    }
                    break;
                    #endregion

                    #region 是否最新
                case UpdateType.Latest:
                    {
                        this.Text = "批量修改是否最新";

                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageData");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageCategory");
                        this.tabControlUpdate.TabPages["tabPageBool"].Text = "是否最新";
                    }
                    break;
                    #endregion

                    #region 是否推荐

                case UpdateType.Recommended:
                    {
                        this.Text = "批量修改是否推荐";

                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageData");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageCategory");
                        this.tabControlUpdate.TabPages["tabPageBool"].Text = "是否推荐";
                    }
                    break;

                    #endregion

                    #region 是否特价
                case UpdateType.SpecialOffer:
                    {
                        this.Text = "批量修改是否特价";
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageData");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageCategory");
                        this.tabControlUpdate.TabPages["tabPageBool"].Text = "是否特价";
                    }
                    break;
                    #endregion

                    #region 是否销售
                case UpdateType.Upselling:
                    {
                        this.Text = "批量修改是否销售";
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageData");
                        this.tabControlUpdate.TabPages.RemoveByKey("tabPageCategory");
                        this.tabControlUpdate.TabPages["tabPageBool"].Text = "是否销售";
                    }
                    break;
                #endregion

                // Unknown types keep all three tab pages and leave captions unchanged.
                default :
                    break;

            }
            // Mono leaves the page that becomes selected hidden when the selected page is removed;
            // selecting it again shows it.
            this.tabControlUpdate.SelectedIndex = -1;
            this.tabControlUpdate.SelectedIndex = 0;
        }
        #endregion

        #region 页面事件

        private void radNewData_CheckedChanged(object sender, EventArgs e)
        {
            // radNewData and radUserFormula share tabPageData, so checking either raises this
            // event on radNewData. Only this one handler is needed to refresh the enable state in
            // both directions.
            this.RadioButtonShowComputerType(this.cobPriceType.Visible);
        }

        private void radNo_CheckedChanged(object sender, EventArgs e)
        {
            // Refreshes the same enable state as the data-page handler, passing the current
            // price-type visibility.
            this.RadioButtonShowComputerType(this.cobPriceType.Visible);
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Stays 0 for unknown types and whenever an update method rejects input after showing
            // its message box. Zero never closes the dialog.
            int result = 0;
            switch (this.updateType)
            {
                case UpdateType.Category:
                    result = UpdateCategory();
                    break;
                case UpdateType.CostPrice:
                    result = UpdatePrice(COSTPRICE);
                    break;
                case UpdateType.MarketPrice:
                    result = UpdatePrice(MARKETPRICE);
                    break;
                case UpdateType.SalePrice:
                    result = UpdatePrice(SALEPRICE);
                    break;
                case UpdateType.Stock:
                    result = UpdateStock();
                    break;
                case UpdateType.Weight:
                    result = UpdateWeight();
                    break;
                case UpdateType.Hotsale:
                    result = UpdateHotsale();
                    break;
                case UpdateType.Latest:
                    result = UpdateLatest();
                    break;
                case UpdateType.Recommended:
                    result = UpdateRecommended();
                    break;
                case UpdateType.SpecialOffer:
                    result = UpdateSpecialOffer();
                    break;
                case UpdateType.Upselling:
                    result = UpdateUpselling();
                    break;
                default:
                    break;
            }
            // Only a positive result reloads the owner's product list and closes the dialog. The
            // cast needs the dialog to have been shown with a MainForm as its Owner.
            if (result > 0)
            {
                MainForm mainForm = (MainForm)this.Owner;
                mainForm.LoadProducts();
                this.Close();
            }
        }

        /// <summary>
        /// 根据输入的价格类型返回ShopHelper程序可以使用的参数
        /// </summary>
        private string GetPriceType(string priceString)
        {
            // Maps the Chinese captions of cobPriceType to the field constants, for example "成本价"
            // gives COSTPRICE. Any other text gives string.Empty.
            if (priceString.CompareTo("一口价") == 0)
            {
                return SALEPRICE;
            }
            else if (priceString.CompareTo("成本价") == 0)
            {
                return COSTPRICE;
            }
            else if (priceString.CompareTo("市场价") == 0)
            {
                return MARKETPRICE;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 根据公式返回ShopHelper程序可以使用的参数
        /// </summary>
        private ComputerType GetComputerType(string computerString)
        {
            // The order of checks matters because the last branch is a catch-all: "/" and any
            // unexpected text both become ComputerType.Division.
            if (computerString.CompareTo("+") == 0)
            {
                return ComputerType.Plus;
            }
            else if (computerString.CompareTo("-") == 0)
            {
                return ComputerType.Minus;
            }
            else if (computerString.CompareTo("*") == 0)
            {
                return ComputerType.Times;
            }
            else
            {
                return ComputerType.Division;
            }
        }
        #endregion

       
        #region 修改商品函数

        /// <summary>
        /// 修改库存
        /// </summary>
        private int UpdateStock()
        { 
            // Returns 0 on any rejected input, otherwise whatever ShopHelper.UpdateStocks returns,
            // which btnSave_Click compares with zero.
            int result = 0;
            if (radNewData.Checked)
            {
                //验证库存是否为空
                if (string.IsNullOrEmpty(txtNewData.Text))
                {
                    MessageBox.Show("请输入新商品库存", "批量修改", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }
                //如果库存为整数
                if (!string.IsNullOrEmpty(txtNewData.Text) && !Validator.CheckInt(txtNewData.Text))
                {
                    MessageBox.Show("新商品库存应输入整数", "批量修改", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }
                int? quantity = null;
                if (!string.IsNullOrEmpty(txtNewData.Text))
                {
                    quantity = Convert.ToInt32(txtNewData.Text);
                }
                // New-value mode passes the integer with factor 0M and ComputerType.NewData. For example,
                // "50" sends quantity 50, factor 0 and no operator.
                result = ShopHelper.UpdateStocks(productList, quantity, 0M, ComputerType.NewData, this.currentShopname);
            }
            else
            {
                // Checks short-circuit from left to right, so Convert.ToDecimal runs only on text
                // that has passed CheckDecimal. The factor must be greater than zero, so "0" and
                // "-2" are both rejected.
                if (string.IsNullOrEmpty(txtData.Text) || !Validator.CheckDecimal(txtData.Text) || Convert.ToDecimal(txtData.Text) <=0)
                {
                    MessageBox.Show("计算值应输入正实数", "批量修改", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }
                // Formula mode sends a null quantity plus operator and factor. For example, "*"
                // with "1.5" sends ComputerType.Times and 1.5m.
                result = ShopHelper.UpdateStocks(productList, null, Convert.ToDecimal(txtData.Text), GetComputerType(comFormula.Text), this.currentShopname);
            }
            return result; 
        }

        /// <summary>
        /// 修改价格(成本，市场，一口)
        /// </summary>
        private int UpdatePrice(string updatePriceType)
        {
            // The price type to change comes from btnSave_Click, so one method serves cost, market
            // and sale prices.
            if (radNewData.Checked)
            {
                //如果价格为空，或不为实数的话，退出
                if (string.IsNullOrEmpty(txtNewData.Text) || !Validator.CheckDecimal(txtNewData.Text))
                {
                    MessageBox.Show("新商品成本价应输入实数", "批量修改", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }
                // New-value mode sends the parsed decimal straight to ShopHelper.UpdateNewPrice.
                return ShopHelper.UpdateNewPrice(productList, updatePriceType, Convert.ToDecimal(txtNewData.Text),this.currentShopname);
            }
            else
            {
                //计算值
                if (string.IsNullOrEmpty(txtData.Text) || !Validator.CheckDecimal(txtData.Text) || Convert.ToDecimal(txtData.Text) <= 0)
                {
                    MessageBox.Show("计算值应输入正实数", "批量修改", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }
                // Unlike stock and weight, this passes the operator as its raw symbol text, such
                // as "+", not as a ComputerType. It also passes a second price type from
                // cobPriceType as the base, so, for example, the sale price can be computed from
                // 成本价 (COSTPRICE) with "*" and 1.2.
                return ShopHelper.UpdatePrice(productList, updatePriceType, GetPriceType(cobPriceType.Text),comFormula.Text,Convert.ToDecimal(txtData.Text),this.currentShopname);
            }
        }

        /// <summary>
        /// 修改重量
        /// </summary>
        private int UpdateWeight()
        {
            int result = 0;
            if (radNewData.Checked)
            {
                // A blank weight passes this check, because only non-empty text is tested with
                // CheckInt.
                if (!string.IsNullOrEmpty(txtNewData.Text) && !Validator.CheckInt(txtNewData.Text))
                {
                    MessageBox.Show("新商品重量应输入整数", "批量修改", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }
                int? weight = null;
                if (!string.IsNullOrEmpty(txtNewData.Text))
                {
                    weight = Convert.ToInt32(txtNewData.Text);
                }
                // Blank input leaves weight null, so ShopHelper.UpdateWeight receives null with
                // ComputerType.NewData; a value such as "300" is sent as 300.
                result = ShopHelper.UpdateWeight(productList, weight, 0M, ComputerType.NewData, this.currentShopname);
            }
            else
            {
                // Same positive-decimal rule for the factor as stock and price, for example "0.5"
                // with "/" sends ComputerType.Division and 0.5m.
                if (string.IsNullOrEmpty(txtData.Text) || !Validator.CheckDecimal(txtData.Text) || Convert.ToDecimal(txtData.Text) <= 0)
                {
                    MessageBox.Show("计算值应输入正实数", "批量修改", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }
                result = ShopHelper.UpdateWeight(productList, null, Convert.ToDecimal(txtData.Text), GetComputerType(comFormula.Text), this.currentShopname);
            }
            return result;
        }

        /// <summary>
        /// 批量修改分类
        /// </summary>
        private int UpdateCategory()
        {
            // SelectedValue is the CategoryId of the chosen item because of the ValueMember set in
            // LoadCategories.
            return ShopHelper.UpdateCategory(productList, Convert.ToInt32(dropCategories.SelectedValue),this.currentShopname);
        }

        /// <summary>
        /// 是否上架
        /// </summary>
        private int UpdateUpselling()
        {
            // Runs for UpdateType.Upselling; the flag sent is whether the 是 (yes) radio button is
            // checked.
            return ShopHelper.UpdateUpselling(productList, radYes.Checked,this.currentShopname);
        }
        /// <summary>
        /// 是否最新
        /// </summary>
        private int UpdateLatest()
        {
            // The flag is taken from radYes only; radNo is its counterpart in the same tab page.
            return ShopHelper.UpdateLatest(productList, radYes.Checked, this.currentShopname);
        }
        /// <summary>
        /// 热卖
        /// </summary>
        private int UpdateHotsale()
        {
            // Sends radYes.Checked for every product in productList.
            return ShopHelper.UpdateHotsale(productList,  radYes.Checked, this.currentShopname);
        }
        /// <summary>
        /// 是否推荐
        /// </summary>
        private int UpdateRecommended()
        {
            // Sends radYes.Checked for every product in productList.
            return ShopHelper.UpdateRecommended(productList, radYes.Checked, this.currentShopname);
        }
        /// <summary>
        /// 是否特价
        /// </summary>
        private int UpdateSpecialOffer()
        {
            // Sends radYes.Checked for every product in productList.
            return ShopHelper.UpdateSpecialOffer(productList, radYes.Checked, this.currentShopname);
        }
        #endregion

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without an update and without reloading the owner's list.
            this.Close();
        }
        #region 变量

        /// <summary>
        /// Holds components that need disposal; it stays null here, so Dispose only reaches the
        /// base call.
        /// </summary>
        private IContainer components = null;
        private TabControl tabControlUpdate;
        private TabPage tabPageCategory;
        private TabPage tabPageBool;
        private Button btnSave;
        private ComboBox dropCategories;
        private Label label11;
        private RadioButton radNo;
        private RadioButton radYes;
        private Button btnCancel;
        private TabPage tabPageData;
        private ComboBox cobPriceType;
        private Label lblUserFormula;
        private Label lblNewData;
        private TextBox txtData;
        private ComboBox comFormula;
        private RadioButton radUserFormula;
        private TextBox txtNewData;
        private RadioButton radNewData;
        #endregion
        #region 资源释放
        /// <summary>
        /// Disposes owned components only on an explicit dispose, then lets Form release the
        /// controls and window handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        /// <summary>
        /// Creates all three tab pages. ShowTabPageForUpdateType later removes pages by the Name values set here,
        /// so renaming tabPageData, tabPageCategory or tabPageBool breaks those RemoveByKey calls
        /// and the TabPages indexer lookups. Initial defaults come from here: radNewData is
        /// checked, so new-value mode is on, and radYes is checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlUpdate = new System.Windows.Forms.TabControl();
            this.tabPageData = new System.Windows.Forms.TabPage();
            this.cobPriceType = new System.Windows.Forms.ComboBox();
            this.lblUserFormula = new System.Windows.Forms.Label();
            this.lblNewData = new System.Windows.Forms.Label();
            this.txtData = new System.Windows.Forms.TextBox();
            this.comFormula = new System.Windows.Forms.ComboBox();
            this.radUserFormula = new System.Windows.Forms.RadioButton();
            this.txtNewData = new System.Windows.Forms.TextBox();
            this.radNewData = new System.Windows.Forms.RadioButton();
            this.tabPageCategory = new System.Windows.Forms.TabPage();
            this.dropCategories = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tabPageBool = new System.Windows.Forms.TabPage();
            this.radNo = new System.Windows.Forms.RadioButton();
            this.radYes = new System.Windows.Forms.RadioButton();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControlUpdate.SuspendLayout();
            this.tabPageData.SuspendLayout();
            this.tabPageCategory.SuspendLayout();
            this.tabPageBool.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlUpdate
            // 
            this.tabControlUpdate.Controls.Add(this.tabPageData);
            this.tabControlUpdate.Controls.Add(this.tabPageCategory);
            this.tabControlUpdate.Controls.Add(this.tabPageBool);
            this.tabControlUpdate.Location = new System.Drawing.Point(0, 0);
            this.tabControlUpdate.Name = "tabControlUpdate";
            this.tabControlUpdate.SelectedIndex = 0;
            this.tabControlUpdate.Size = new System.Drawing.Size(394, 194);
            this.tabControlUpdate.TabIndex = 0;
            // 
            // tabPageData
            // 
            this.tabPageData.Controls.Add(this.cobPriceType);
            this.tabPageData.Controls.Add(this.lblUserFormula);
            this.tabPageData.Controls.Add(this.lblNewData);
            this.tabPageData.Controls.Add(this.txtData);
            this.tabPageData.Controls.Add(this.comFormula);
            this.tabPageData.Controls.Add(this.radUserFormula);
            this.tabPageData.Controls.Add(this.txtNewData);
            this.tabPageData.Controls.Add(this.radNewData);
            this.tabPageData.Location = new System.Drawing.Point(4, 21);
            this.tabPageData.Name = "tabPageData";
            this.tabPageData.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageData.Size = new System.Drawing.Size(386, 169);
            this.tabPageData.TabIndex = 0;
            this.tabPageData.ToolTipText = "+";
            this.tabPageData.UseVisualStyleBackColor = true;
            // 
            // cobPriceType
            // 
            this.cobPriceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobPriceType.FormattingEnabled = true;
            this.cobPriceType.Items.AddRange(new object[] {
            "一口价",
            "成本价",
            "市场价"});
            this.cobPriceType.Location = new System.Drawing.Point(127, 98);
            this.cobPriceType.Name = "cobPriceType";
            this.cobPriceType.Size = new System.Drawing.Size(66, 20);
            this.cobPriceType.TabIndex = 7;
            // 
            // lblUserFormula
            // 
            this.lblUserFormula.AutoSize = true;
            this.lblUserFormula.ForeColor = System.Drawing.Color.Coral;
            this.lblUserFormula.Location = new System.Drawing.Point(65, 138);
            this.lblUserFormula.Name = "lblUserFormula";
            this.lblUserFormula.Size = new System.Drawing.Size(41, 12);
            this.lblUserFormula.TabIndex = 6;
            this.lblUserFormula.Text = "label1";
            // 
            // lblNewData
            // 
            this.lblNewData.AutoSize = true;
            this.lblNewData.ForeColor = System.Drawing.Color.Coral;
            this.lblNewData.Location = new System.Drawing.Point(65, 71);
            this.lblNewData.Name = "lblNewData";
            this.lblNewData.Size = new System.Drawing.Size(41, 12);
            this.lblNewData.TabIndex = 5;
            this.lblNewData.Text = "label1";
            // 
            // txtData
            // 
            this.txtData.Location = new System.Drawing.Point(244, 97);
            this.txtData.Name = "txtData";
            this.txtData.Size = new System.Drawing.Size(73, 21);
            this.txtData.TabIndex = 4;
            // 
            // comFormula
            // 
            this.comFormula.BackColor = System.Drawing.SystemColors.Window;
            this.comFormula.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comFormula.FormattingEnabled = true;
            this.comFormula.Items.AddRange(new object[] {
            "+",
            "-",
            "*",
            "/"});
            this.comFormula.Location = new System.Drawing.Point(196, 98);
            this.comFormula.Name = "comFormula";
            this.comFormula.Size = new System.Drawing.Size(39, 20);
            this.comFormula.TabIndex = 3;
            // 
            // radUserFormula
            // 
            this.radUserFormula.AutoSize = true;
            this.radUserFormula.Location = new System.Drawing.Point(42, 98);
            this.radUserFormula.Name = "radUserFormula";
            this.radUserFormula.Size = new System.Drawing.Size(83, 16);
            this.radUserFormula.TabIndex = 2;
            this.radUserFormula.TabStop = true;
            this.radUserFormula.Text = "使用公式：";
            this.radUserFormula.UseVisualStyleBackColor = true;
            // 
            // txtNewData
            // 
            this.txtNewData.Location = new System.Drawing.Point(127, 41);
            this.txtNewData.Name = "txtNewData";
            this.txtNewData.Size = new System.Drawing.Size(190, 21);
            this.txtNewData.TabIndex = 1;
            // 
            // radNewData
            // 
            this.radNewData.AutoSize = true;
            this.radNewData.Checked = true;
            this.radNewData.Location = new System.Drawing.Point(42, 42);
            this.radNewData.Name = "radNewData";
            this.radNewData.Size = new System.Drawing.Size(83, 16);
            this.radNewData.TabIndex = 0;
            this.radNewData.TabStop = true;
            this.radNewData.Text = "最新数值：";
            this.radNewData.UseVisualStyleBackColor = true;
            this.radNewData.CheckedChanged += new System.EventHandler(this.radNewData_CheckedChanged);
            // 
            // tabPageCategory
            // 
            this.tabPageCategory.Controls.Add(this.dropCategories);
            this.tabPageCategory.Controls.Add(this.label11);
            this.tabPageCategory.Location = new System.Drawing.Point(4, 21);
            this.tabPageCategory.Name = "tabPageCategory";
            this.tabPageCategory.Size = new System.Drawing.Size(386, 169);
            this.tabPageCategory.TabIndex = 1;
            this.tabPageCategory.UseVisualStyleBackColor = true;
            // 
            // dropCategories
            // 
            this.dropCategories.DisplayMember = "CategoryName";
            this.dropCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropCategories.DropDownWidth = 270;
            this.dropCategories.FormattingEnabled = true;
            this.dropCategories.Location = new System.Drawing.Point(116, 67);
            this.dropCategories.MaxDropDownItems = 15;
            this.dropCategories.Name = "dropCategories";
            this.dropCategories.Size = new System.Drawing.Size(196, 20);
            this.dropCategories.TabIndex = 13;
            this.dropCategories.ValueMember = "CategoryId";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(47, 70);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 12;
            this.label11.Text = "所属分类：";
            // 
            // tabPageBool
            // 
            this.tabPageBool.Controls.Add(this.radNo);
            this.tabPageBool.Controls.Add(this.radYes);
            this.tabPageBool.Location = new System.Drawing.Point(4, 21);
            this.tabPageBool.Name = "tabPageBool";
            this.tabPageBool.Size = new System.Drawing.Size(386, 169);
            this.tabPageBool.TabIndex = 2;
            this.tabPageBool.UseVisualStyleBackColor = true;
            // 
            // radNo
            // 
            this.radNo.AutoSize = true;
            this.radNo.Location = new System.Drawing.Point(178, 64);
            this.radNo.Name = "radNo";
            this.radNo.Size = new System.Drawing.Size(35, 16);
            this.radNo.TabIndex = 10;
            this.radNo.TabStop = true;
            this.radNo.Text = "否";
            this.radNo.UseVisualStyleBackColor = true;
            this.radNo.CheckedChanged += new System.EventHandler(this.radNo_CheckedChanged);
            // 
            // radYes
            // 
            this.radYes.AutoSize = true;
            this.radYes.Checked = true;
            this.radYes.Location = new System.Drawing.Point(134, 65);
            this.radYes.Name = "radYes";
            this.radYes.Size = new System.Drawing.Size(35, 16);
            this.radYes.TabIndex = 9;
            this.radYes.TabStop = true;
            this.radYes.Text = "是";
            this.radYes.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(116, 219);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "确定";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(210, 219);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // UpdateProductsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 266);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tabControlUpdate);
            this.Name = "UpdateProductsForm";
            this.Load += new System.EventHandler(this.UpdateProductsForm_Load);
            this.tabControlUpdate.ResumeLayout(false);
            this.tabPageData.ResumeLayout(false);
            this.tabPageData.PerformLayout();
            this.tabPageCategory.ResumeLayout(false);
            this.tabPageCategory.PerformLayout();
            this.tabPageBool.ResumeLayout(false);
            this.tabPageBool.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
