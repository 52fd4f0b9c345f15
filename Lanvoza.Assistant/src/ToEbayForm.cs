/*
 * Lets the user export grid rows as listings. On load it checks that the shop still exists, fills
 * the option drop-downs, and copies each row's id, name and price into the list view and an id
 * list. The sale type drop-down drives the rest: its change handler rebuilds the listing-day
 * choices and enables the start price only for the first entry. The freight drop-down enables the
 * five fee boxes only when its first entry is selected. The export button validates prices, packs
 * every option into an EbaySettings object, asks for a folder and hands the ids and derived paths
 * to ShopHelper.SaveToEbayCSV.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;

namespace Lanvoza.Assistant
{
    public partial class ToEbayForm : Form
    {
        /// <summary>
        /// Rows handed in by the caller; read only in LoadProductList, through the colProductId,
        /// colProductName and colSalePrice cells.
        /// </summary>
        private IList<DataGridViewRow> selectedRows;
        private string currentShopname;
        /// <summary>
        /// Set by the load handler; here it serves only for the null check that closes the form.
        /// </summary>
        private ShopInfo shop;
        /// <summary>
        /// Product ids in row order; this is the list the export receives.
        /// </summary>
        private IList<int> productList;

        public ToEbayForm(string shopName, IList<DataGridViewRow> selectedRows)
        {
            InitializeComponent();
            this.currentShopname = shopName;
            this.selectedRows = selectedRows;
        }

        private void InitSaleType()
        {
            // Binding the data source selects the first entry and fires the change handler, which
            // fills dropDay. Setting the value to code 2 fires it again, so the form opens with
            // the 1 to 14 day list.
            this.dropSaleType.DataSource = GetSaleTypeDataSource();
            this.dropSaleType.ValueMember = "Code";
            this.dropSaleType.DisplayMember = "Name";
            this.dropSaleType.SelectedValue = "2";

        }
        private IList<Lanvoza.Assistant.Common.EnumData> GetSaleTypeDataSource()
        {
            IList<EnumData> list = new List<EnumData>();
            list.Add(new EnumData("1", "竞标"));
            list.Add(new EnumData("2", "一口价"));
            list.Add(new EnumData("3", "仓储式"));
            return list;
        }

        private void InitXinjiu()
        {
            this.dropNewOld.DataSource = GetXinjiuDataSource();
            this.dropNewOld.ValueMember = "Code";
            this.dropNewOld.DisplayMember = "Name";
        }
        private IList<Lanvoza.Assistant.Common.EnumData> GetXinjiuDataSource()
        {
            IList<EnumData> list = new List<EnumData>();
            list.Add(new EnumData("1", "全新"));
            list.Add(new EnumData("2", "二手"));
            return list;
        }

        private void InitDays()
        {
            this.dropDay.DataSource = GetDayDataSource();
            this.dropDay.ValueMember = "Code";
            this.dropDay.DisplayMember = "Name";
        }
        /// <summary>
        /// Code 3 gets only 30 and 90 days; every other sale type gets 1, 3, 5, 7, 10 and 14.
        /// dropDay is filled only through the sale type change handler.
        /// </summary>
        private IList<Lanvoza.Assistant.Common.EnumData> GetDayDataSource()
        {
            IList<EnumData> list = new List<EnumData>();
            //1、3、5、7、10、14天 
            //30、90 
            if (this.dropSaleType.SelectedValue == (object)"3")
            {
                list.Add(new EnumData("30", "30天"));
                list.Add(new EnumData("90", "90天"));
            }
            else
            {
                list.Add(new EnumData("1", "1天"));
                list.Add(new EnumData("3", "3天"));
                list.Add(new EnumData("5", "5天"));
                list.Add(new EnumData("7", "7天"));
                list.Add(new EnumData("10", "10天"));
                list.Add(new EnumData("14", "14天"));
            }
            return list;
        }

        private void InitFreight()
        {
            this.dropFreight.DataSource = GetFreightDataSource();
            this.dropFreight.ValueMember = "Code";
            this.dropFreight.DisplayMember = "Name";
        }
        private IList<Lanvoza.Assistant.Common.EnumData> GetFreightDataSource()
        {
            IList<EnumData> list = new List<EnumData>();
            list.Add(new EnumData("1", "买家承担"));
            list.Add(new EnumData("2", "卖家承担"));
            return list;
        }

        private void ToEbayForm_Load(object sender, EventArgs e)
        {
            //检测店铺是否存在
            shop = LocalHelper.GetShopInfo(this.currentShopname);
            // Closing here returns before any drop-down is bound or any row is read.
            if (shop == null)
            {
                MessageBox.Show("当前店铺不存在或已被删除，导出窗口将自动关闭!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
                return;
            }

            // Freight is bound first so its change handler runs with the first entry, code 1,
            // selected, leaving the fee boxes enabled.
            InitFreight();
            InitSaleType();
            InitXinjiu();
            LoadProductList();
        }

        private void LoadProductList()
        {
            productList = new List<int>();
            foreach (DataGridViewRow row in selectedRows)
            {
                ListViewItem item = new ListViewItem(new string[] {
                    row.Cells["colProductId"].Value.ToString(),
                    row.Cells["colProductName"].Value.ToString(),
                    row.Cells["colSalePrice"].Value.ToString()});

                // The id is kept both as the item's tag and in productList; only productList
                // reaches the export.
                item.Tag = Convert.ToInt32(row.Cells["colProductId"].Value);
                lvProducts.Items.Add(item);
                this.productList.Add(Convert.ToInt32(row.Cells["colProductId"].Value));
            }
        }

        private void dropFreight_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is code 1; any other choice disables all five fee boxes, and the export then
            // leaves every fee at zero.
            txtPostFee.Enabled = dropFreight.SelectedIndex == 0;
            txtFastFee.Enabled = dropFreight.SelectedIndex == 0;
            txtTongchengFee.Enabled = dropFreight.SelectedIndex == 0;
            txtYidiFee.Enabled = dropFreight.SelectedIndex == 0;
            txtEmsFee.Enabled = dropFreight.SelectedIndex == 0;
        }

        private void dropSaleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitDays();
            // Only the first sale type, code 1, takes a start price; the export validates it only
            // then and otherwise sends zero.
            txtStartPrice.Enabled = dropSaleType.SelectedIndex == 0;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            decimal startPrice = 0.0M;
            if (this.dropSaleType.SelectedIndex == 0 && !decimal.TryParse(this.txtStartPrice.Text.Trim(),out startPrice))
            {
                MessageBox.Show("请输入有效的起拍价!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtStartPrice.Focus();
                return;
            }
            decimal postMoney = 0.0M;
            decimal fastMoney = 0.0M;
            decimal tongchengMoney = 0.0M;
            decimal yidiMoney = 0.0M;
            decimal emsMoney = 0.0M;
            if (this.dropFreight.SelectedIndex == 0)
            {
                // The && chain stops at the first box that parses, so this warns only when all
                // five fail. Example: post empty and fast 12 gives true then false, so it goes on
                // without parsing the rest.
                if (!decimal.TryParse(this.txtPostFee.Text.Trim(), out postMoney)
                    && !decimal.TryParse(this.txtFastFee.Text.Trim(), out fastMoney)
                    && !decimal.TryParse(this.txtTongchengFee.Text.Trim(), out tongchengMoney)
                    && !decimal.TryParse(this.txtYidiFee.Text.Trim(), out yidiMoney)
                    && !decimal.TryParse(this.txtEmsFee.Text.Trim(), out emsMoney)
                    )
                {
                    MessageBox.Show("您选择了买家承担运费，您至少需要设置一种运费!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtPostFee.Focus();
                    return;
                }

                // Parsing all five again fills the values the short-circuit skipped; boxes that
                // fail become 0. With the example above, post is 0 and fast is 12.
                decimal.TryParse(this.txtPostFee.Text.Trim(), out postMoney);
                decimal.TryParse(this.txtFastFee.Text.Trim(), out fastMoney);
                decimal.TryParse(this.txtTongchengFee.Text.Trim(), out tongchengMoney);
                decimal.TryParse(this.txtYidiFee.Text.Trim(), out yidiMoney);
                decimal.TryParse(this.txtEmsFee.Text.Trim(), out emsMoney);
            }

            EbaySettings settings = new EbaySettings();
            settings.StartMoney = startPrice;
            settings.Tuihuanhuo = this.chkTuihuanhuo.Checked;
            settings.Day = int.Parse(this.dropDay.SelectedValue.ToString());
            settings.NewOld = this.dropNewOld.SelectedValue.ToString();
            settings.Freight = this.dropFreight.SelectedValue.ToString();
            settings.PostMoney = postMoney;
            settings.FastMoney = fastMoney;
            settings.TongchengMoney = tongchengMoney;
            settings.YidiMoney = yidiMoney;
            settings.EmsMoney = emsMoney;
            settings.SaleType = this.dropSaleType.SelectedValue.ToString();
            settings.SupportAnfutong = this.chkAnfutong.Checked;

            // Settings are built before the folder is chosen; cancelling returns and keeps the
            // form open with its inputs.
            if (this.exportFolderBrowser.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            DateTime now = DateTime.Now;
            string folderName = this.exportFolderBrowser.SelectedPath;

            // Date and time parts are not zero-padded, so 5 minutes 9 seconds end the name in 59
            // rather than 0509.
            string ebayCsvFilePath = folderName + string.Format("/eb{0}{1}{2}{3}{4}{5}.csv", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            string imageFolderPath = folderName + "/images";
            string descFilePath = folderName + "/说明.txt";
            // The folder, CSV path, images folder and notes path go along with the shop name and
            // ids; the form closes once this returns.
            ShopHelper.SaveToEbayCSV(settings, currentShopname, productList, folderName, ebayCsvFilePath, imageFolderPath, descFilePath);

            this.Close();
        }
    }
}
