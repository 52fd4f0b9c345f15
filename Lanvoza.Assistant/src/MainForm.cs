/*
 * Keeps the shop menu, a category tree and a product grid in step for the open shop, and opens the
 * dialog for each shop action. All state hangs on currentShopName: LoadShop sets it and fills the
 * tree and grid, UnloadShop clears all three, and almost every toolbar handler passes it to
 * FormFactory.ShowDialog. Products are picked with the check column (cell 0), not the grid's own
 * row selection. The mouse and button handlers turn clicks into check changes, recolour checked
 * rows and clear the grid selection. Actions on products gather the checked rows through
 * SelectedRows and read each product id from cell 1.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using System.Collections.Generic;

namespace Lanvoza.Assistant
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Name of the open shop, or null when none is open. IsShopLoaded reads it, and every
        /// action passes it on, so it must always match what the tree and grid show.
        /// </summary>
        private string currentShopName;
        /// <summary>
        /// Set after a double-click edit is saved, so that the mouse-up from that same double click
        /// does not also toggle a check box. dgProducts_MouseUp clears it again.
        /// </summary>
        private bool skipNextMouseUp;

        public MainForm()
        {
            InitializeComponent();
            currentShopName = null;
            // Must be off before any DataSource is set. The grid then keeps only the designer
            // columns, which bind by DataPropertyName. The code relies on check = 0 and id = 1 for
            // those column indexes.
            dgProducts.AutoGenerateColumns = false;
        }

        private void ExitToolsStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {

        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormFactory.ShowDialog(this, typeof(AboutBox));
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close is cancelled unless the user confirms with OK. This covers the File > Exit
            // item too, since that item only calls Close.
            DialogResult result = MessageBox.Show("您确定要退出Hishop助理吗？", "退出", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (result != DialogResult.OK)
            {
                e.Cancel = true;
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Ends the whole application's message loop, so any other forms still open close along
            // with the main window.
            Application.Exit();
        }

        private void createShopMenuItem_Click(object sender, EventArgs e)
        {
            // The create dialog may add a shop, so the shop menu is rebuilt from local storage
            // afterwards, whatever the dialog returned.
            FormFactory.ShowDialog(this, typeof(CreateShopForm));

            this.CreateShopMenu(LocalHelper.GetAllShop());
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            Dictionary<string, ShopInfo> shopList = LocalHelper.GetAllShop();
            // First start with no shops at all: go straight to shop creation. Otherwise the update
            // dialog runs first.
            if (shopList.Count == 0)
            {
                // This also rebuilds the shop menu. The later CreateShopMenu call then takes its
                // "menu already built" branch and replaces those items, so nothing is duplicated.
                this.createShopMenuItem_Click(sender, e);
            }
            else
            {
                FormFactory.ShowDialog(this, typeof(UpdaterForm));
            }

            if (shopList.Count == 0)
            {
                // Re-read only when the list was empty, to pick up a shop the create dialog may
                // have added.
                shopList = LocalHelper.GetAllShop();
            }

            if (shopList.Count == 0)
            {
                // No shop even after the create dialog: leave every shop action disabled.
                this.UpdateControlStatus();
                return;
            }
            
            this.CreateShopMenu(shopList);

            // Opens just the first shop the dictionary yields, then stops. Which shop comes first
            // depends on the dictionary's enumeration order.
            foreach (ShopInfo shop in shopList.Values)
            {
                LoadShop(shop.ShopName);
                break;
            }
        }

        /// <summary>
        /// Every shop-dependent button follows IsShopLoaded. Handlers still check it themselves,
        /// because some menu items are reached without these buttons.
        /// </summary>
        private void UpdateControlStatus()
        {
            this.updateDataButton.Enabled = IsShopLoaded;
            this.downloadButton.Enabled = IsShopLoaded;
            this.uploadButton.Enabled = IsShopLoaded;
            this.importButton.Enabled = IsShopLoaded;
            this.exportButton.Enabled = IsShopLoaded;
            this.deleteButton.Enabled = IsShopLoaded;
            this.toolSelectProduct.Enabled = IsShopLoaded;
            this.addProduct.Enabled = IsShopLoaded;
            this.toolUpdateProducts.Enabled = IsShopLoaded;
            this.selectAllButton.Enabled = IsShopLoaded;
            this.uncheckButton.Enabled = IsShopLoaded;
        }

        /// <summary>
        /// Fixed layout of the menu: index 0 is the create item from the designer, 1 the manage
        /// item, 2 a separator, and 3 onward one item per shop. Given an empty or null list, it
        /// leaves the menu and any open shop untouched.
        /// </summary>
        private void CreateShopMenu(Dictionary<string, ShopInfo> shopList)
        {
            if (shopList == null || shopList.Count == 0)
            {
                return;
            }

            // Only the create item exists, so this is the first build: add the manage item and the
            // separator once.
            if (this.shopMenu.DropDownItems.Count == 1)
            {
                ToolStripItem item = new ToolStripMenuItem("管理店铺(&M)");
                item.Name = "manageShopMenuItem";
                item.Click += new EventHandler(this.manageShopMenuItem_Click);
                this.shopMenu.DropDownItems.Add(item);

                this.shopMenu.DropDownItems.Add(new ToolStripSeparator());
            }
            else
            {
                // The open shop's name is no longer a key in the new list, so it was removed;
                // clear the tree and grid rather than keep showing it.
                if (this.IsShopLoaded && !shopList.ContainsKey(this.currentShopName))
                {
                    this.UnloadShop();
                    this.UpdateControlStatus();
                }

                // Removes the shop items from the end back to index 3, so earlier indexes stay
                // valid while items go. Example: 6 items gives itemCount 5, which removes 5, 4 and
                // 3 and leaves the three fixed items.
                int itemCount = this.shopMenu.DropDownItems.Count - 1;
                for (int i = itemCount; i > 2; i--)
                {
                    this.shopMenu.DropDownItems.RemoveAt(i);
                }
               
            }

            foreach (ShopInfo shopInfo in shopList.Values)
            {
                this.shopMenu.DropDownItems.Add(this.CreateMenuItem(shopInfo));
            }
        }

        private void manageShopMenuItem_Click(object sender, EventArgs e)
        {
            FormFactory.ShowDialog(this, typeof(ManageShopForm));
            this.CreateShopMenu(LocalHelper.GetAllShop());
        }

        private ToolStripItem CreateMenuItem(ShopInfo shop)
        {
            ToolStripItem item = new ToolStripMenuItem(shop.ShopName);
            // The item's Name carries the shop name, and shopMenuItem_Click reads it back from the
            // sender.
            item.Name = shop.ShopName;
            item.Click += new EventHandler(this.shopMenuItem_Click);

            return item;
        }

        private void shopMenuItem_Click(object sender, EventArgs e)
        {
            // The cast holds because CreateMenuItem is the only place this handler is attached.
            this.LoadShop(((ToolStripMenuItem)sender).Name);
        }

        private void LoadShop(string shopName)
        {
            // Picking the shop that is already open does nothing. The name check ignores case, so
            // "Shop1" and "shop1" count as the same shop.
            if (this.IsShopLoaded && String.Compare(shopName, this.currentShopName, true) == 0)
            {
                return;
            }

            // Unload must come first, because LoadCategories adds a new root without clearing the
            // tree. The name has to be set before LoadProducts, which does nothing when no shop is
            // open.
            this.UnloadShop();
            this.currentShopName = shopName;
            this.LoadCategories(shopName);
            this.LoadProducts();
            this.UpdateControlStatus();
        }

        private void LoadCategories(string shopName)
        {
            // The root node shows the shop name and sits at Level 0. LoadProducts treats a Level 0
            // selection as "all categories".
            TreeNode root = new TreeNode(shopName);

            DataTable categories = ShopHelper.GetCategories(shopName);
            if (categories != null && categories.Rows.Count > 0)
            {
                // Top-level categories are Depth 1 rows, ordered by DisplaySequence. Each node's
                // Name holds its CategoryId as text, which LoadProducts later parses back to an
                // int.
                DataRow[] topRows = categories.Select("Depth = 1", "DisplaySequence ASC");
                foreach (DataRow row in topRows)
                {
                    TreeNode childNode = new TreeNode((string)row["CategoryName"]);
                    childNode.Name = row["CategoryId"].ToString();

                    // Children are found by filtering the full table on the parent's id. Example:
                    // category 12 gives the filter "ParentCategoryId = 12", run again for each
                    // child found.
                    this.AppendChildNodes(childNode, categories.Select("ParentCategoryId = " + childNode.Name, "DisplaySequence ASC"), categories);

                    root.Nodes.Add(childNode);
                }
            }

            // Only the root is expanded, so the first level of categories is visible when a shop
            // opens.
            root.Expand();
            this.tvCategories.Nodes.Add(root);

            if (categories != null)
            {
                // The table is used only to build the nodes; nothing refers to it once the tree
                // exists.
                categories.Dispose();
            }
        }

        /// <summary>
        /// Called recursively once per tree level. Recursion stops at a category whose filter
        /// returns no rows, so the depth of the tree follows the parent links in the table.
        /// </summary>
        private void AppendChildNodes(TreeNode parentNode, DataRow[] childRows, DataTable categories)
        {
            if (childRows == null || childRows.Length == 0)
            {
                return;
            }

            foreach (DataRow row in childRows)
            {
                TreeNode childNode = new TreeNode((string)row["CategoryName"]);
                childNode.Name = row["CategoryId"].ToString();

                this.AppendChildNodes(childNode, categories.Select("ParentCategoryId = " + childNode.Name, "DisplaySequence ASC"), categories);

                parentNode.Nodes.Add(childNode);
            }
        }

        /// <summary>
        /// Rebuilds only the tree, for example after the update dialog. The grid keeps its current
        /// rows, and the tree's selection is lost.
        /// </summary>
        private void FlushShopCategories()
        {
            if (!this.IsShopLoaded)
            {
                return;
            }

            // The tree must be cleared first, because LoadCategories always adds a new root.
            this.tvCategories.Nodes.Clear();
            // Under Mono the selection outlives Clear; see UnloadShop.
            this.tvCategories.SelectedNode = null;
            this.LoadCategories(this.currentShopName);
        }

        private void UnloadShop()
        {
            this.tvCategories.Nodes.Clear();
            // Mono keeps the removed node as SelectedNode (Windows drops it), so LoadProducts would
            // filter the next shop by this shop's category.
            this.tvCategories.SelectedNode = null;
            this.dgProducts.DataSource = null;
            // Setting the name to null makes IsShopLoaded false, which every action checks.
            this.currentShopName = null;
        }

        private bool IsShopLoaded
        {
            // True when the name is non-empty; an empty name counts the same as null.
            get { return !String.IsNullOrEmpty(this.currentShopName); }
        }

        #region Manage and display shops

        private void updateDataButton_Click(object sender, EventArgs e)
        {
            FormFactory.ShowDialog(this, typeof(UpdaterForm));
            this.FlushShopCategories();
        }
        
        public void LoadProducts()
        {
            // The grid is cleared first, so with no open shop it stays empty.
            dgProducts.DataSource = null;

            if (this.IsShopLoaded)
            {
                ProductQuery query = new ProductQuery();
                // A category node filters by its id. The root (Level 0) or no selection leaves
                // CategoryId unset, which lists all products.
                if (tvCategories.SelectedNode != null && tvCategories.SelectedNode.Level != 0)
                {
                    query.CategoryId = int.Parse(tvCategories.SelectedNode.Name);
                }

                DataSet products = ShopHelper.GetProducts(this.currentShopName, query);

                // Only the first table of the returned DataSet is bound.
                dgProducts.DataSource = products.Tables[0];
            }
        }

        /// <summary>
        /// Binds the caller's query as it stands and ignores the tree selection. With no open shop
        /// it clears the grid instead.
        /// </summary>
        public void LoadProducts(ProductQuery query)
        {
            if (this.IsShopLoaded)
            {
                DataSet products = ShopHelper.GetProducts(this.currentShopName, query);

                dgProducts.DataSource = products.Tables[0];
            }
            else
            {
                dgProducts.DataSource = null;
            }
        }

        #endregion

        private void tvCategories_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selects the clicked node explicitly, so LoadProducts filters by the clicked category
            // and not by the node selected before.
            tvCategories.SelectedNode = e.Node;
            tvCategories.EndUpdate();
            LoadProducts();
        }

        private void downloadButton_Click(object sender, EventArgs e)
        {
            if (this.IsShopLoaded)
            {
                FormFactory.ShowDialog(this, typeof(DownloadForm), this.currentShopName);
            }
            else
            {
                MessageBox.Show("下载商品前必须先选择打开一个店铺!", "下载商品", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        private void uploadButton_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "上传商品", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // These are checked rows from the check column, not the grid's highlighted rows. Those
            // are read through dgProducts.SelectedRows.
            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要上传的商品!", "上传商品", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(UploadForm), this.currentShopName, selectedRows);
        }

        private void dgProducts_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            // Only clicks on the check column's cells count, not on its header (row -1). The check
            // cell becomes the current cell and any pending edit is committed, so later reads of
            // its value see the new state.
            if (e.ColumnIndex == 0 && e.RowIndex >= 0)
            {
                DataGridViewCheckBoxCell checkCell = (DataGridViewCheckBoxCell)this.dgProducts.Rows[e.RowIndex].Cells[0];
                this.dgProducts.CurrentCell = checkCell;
                this.dgProducts.EndEdit();
            }
        }

        /// <summary>
        /// Collects rows whose check cell formats as true. The column maps "1" to checked and "0"
        /// to unchecked, so a cell that holds 1 counts as selected. Rows come back in grid order.
        /// </summary>
        IList<DataGridViewRow> SelectedRows
        {
            get
            {
                IList<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
                foreach (DataGridViewRow row in this.dgProducts.Rows)
                {
                    if (Convert.ToBoolean(row.Cells[0].FormattedValue))
                    {
                        selectedRows.Add(row);
                    }
                }

                return selectedRows;
            }
        }

        private void deleteJustProductMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "删除", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要删除的商品!", "删除", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult result = MessageBox.Show("确定要删除选中的商品吗？", "删除", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
            {
                return;
            }

            // Deletes one product at a time, taking the id from the bound ProductId column (cell
            // 1). The cast needs that column to hold an int.
            foreach (DataGridViewRow row in selectedRows)
            {
                ShopHelper.DeleteProduct(this.currentShopName, (int)row.Cells[1].Value);
            }

            // Reloading the grid drops the deleted rows and clears every check, because checks are
            // not part of the bound data.
            this.LoadProducts();
        }

        private void productAndImageMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "删除", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要删除的商品!", "删除", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult result = MessageBox.Show("确定要删除选中的商品及相关图片吗？", "删除", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
            {
                return;
            }

            foreach (DataGridViewRow row in selectedRows)
            {
                // Same as deleting the product alone, except that true is passed as the third
                // argument, which the prompt above says also removes the product's images.
                ShopHelper.DeleteProduct(this.currentShopName, (int)row.Cells[1].Value, true);
            }

            this.LoadProducts();
        }

        private void toLanvozaStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)      //判断是否已经选择了店铺
            {
                MessageBox.Show("当前没有打开任何店铺!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)   //判断是否选择了商品
            {
                MessageBox.Show("请先选择需要导出的商品!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            
            FormFactory.ShowDialog(this, typeof(ToLanvozaForm), this.currentShopName, selectedRows);   //打开导出窗体            
        }

        private void fromLanvozaMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)         //判断是否已选择了店铺
            {
                MessageBox.Show("当前没有打开任何店铺!", "导入", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // An import needs only the open shop; exports also need at least one checked row.
            FormFactory.ShowDialog(this, typeof(FromLanvozaForm), this.currentShopName);    //打开导入窗体
        }

        private void toTaobaoMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(ToTaobaoForm), this.currentShopName, selectedRows);
        }

        private void fromTaobaoMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "导入", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(FromTaobaoForm), this.currentShopName);
        }

        private void toPaipaiMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(ToPaipaiForm), this.currentShopName, selectedRows);
        }

        private void fromPaipaiMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "导入", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(FromPaipaiForm), this.currentShopName);
        }

        /// <summary>
        /// Checks every row, then recolours them all.
        /// </summary>
        private void selectAllButton_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.dgProducts.Rows)
            {
               
                row.Cells[0].Value = 1;

                this.dgProducts.EndEdit();
              
            }
            // Shared recolouring, also used by uncheckButton_Click and dgProducts_MouseUp. Checked
            // rows turn royal blue with white text. Unchecked rows at odd indexes take the light
            // cyan of the designer's alternating style, and the rest turn white. Example:
            // unchecked row 3 is cyan, unchecked row 4 is white.
            for (int i = 0; i < this.dgProducts.Rows.Count; i++)
            {
                if (Convert.ToInt32(dgProducts.Rows[i].Cells[0].Value) == 1)
                {
                    this.dgProducts.Rows[i].DefaultCellStyle.BackColor = Color.RoyalBlue;
                    this.dgProducts.Rows[i].DefaultCellStyle.ForeColor = Color.White;
                }
                else if (i % 2 != 0)
                {
                    this.dgProducts.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(192, 255, 255);
                    this.dgProducts.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                }
                else
                {
                    this.dgProducts.Rows[i].DefaultCellStyle.BackColor = Color.White;
                    this.dgProducts.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                }
                this.dgProducts.EndEdit();
                // Clears the grid's own highlight, which would otherwise cover these colours.
                this.dgProducts.ClearSelection();
               
            }

        }

        private void uncheckButton_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.dgProducts.Rows)
            {
              
                // Inverts each row, using the formatted value to read its state: a checked row
                // becomes 0 and an unchecked row becomes 1.
                row.Cells[0].Value = Convert.ToBoolean(row.Cells[0].FormattedValue) ? 0 : 1;
               
                this.dgProducts.EndEdit();
               
            }
            
            for (int i = 0; i < this.dgProducts.Rows.Count; i++)
            {
                if (Convert.ToInt32(dgProducts.Rows[i].Cells[0].Value) == 1)
                {
                    this.dgProducts.Rows[i].DefaultCellStyle.BackColor = Color.RoyalBlue;
                    this.dgProducts.Rows[i].DefaultCellStyle.ForeColor = Color.White;
                }
                else if (i % 2 != 0)
                {
                    this.dgProducts.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(192, 255, 255);
                    this.dgProducts.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                }
                else
                {
                    this.dgProducts.Rows[i].DefaultCellStyle.BackColor = Color.White;
                    this.dgProducts.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                }
                this.dgProducts.EndEdit();
                this.dgProducts.ClearSelection();
              
            }
         
        }

        private void fromEbayMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "导入", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(FromEbayForm), this.currentShopName);
        }

        private void toEbayMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "导出", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(ToEbayForm), this.currentShopName, selectedRows);
        }

        private void addProduct_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "添加", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(AddProductForm), this.currentShopName);
        }

        private void dgProducts_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the column header row, which has no product to edit.
            if (-1 != e.RowIndex)
            {
                // The product id is read from cell 1 (ProductId) before the dialog opens, which
                // reloads nothing itself.
                int productId = Convert.ToInt32(this.dgProducts.Rows[e.RowIndex].Cells[1].Value);
                Form editForm = FormFactory.ShowDialog(this, typeof(EditProductForm), this.currentShopName, productId);
                // After a saved edit the grid is rebuilt, which drops all checks. The flag makes
                // the mouse-up from this double click skip its toggle.
                if (editForm.DialogResult == DialogResult.OK)
                {
                    this.LoadProducts();
                    skipNextMouseUp = true;
                    // Puts the cursor back on the same row index if that row still exists.
                    // Example: editing row 7 when only 5 rows come back leaves the current cell as
                    // the reload set it.
                    if (this.dgProducts.Rows.Count > e.RowIndex)
                    {
                        this.dgProducts.CurrentCell = dgProducts.Rows[e.RowIndex].Cells[0];
                    }
                }
            }
            
        }

        private void toolSelectProduct_Click(object sender, EventArgs e)
        {
            // There is no check for an open shop here. Only UpdateControlStatus disabling the
            // button keeps this from running without one.
            FormFactory.ShowDialog(this, typeof(SelectProductForm), this.currentShopName);
        }

        private void toolStock_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // All bulk-edit items open the same UpdateProductsForm. Only the UpdateType passed in
            // differs, telling it which field to change on the checked rows.
            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.Stock);
        }

        private void toolCostPrice_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.CostPrice);

        }

        private void toolMarketPrice_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.MarketPrice);

        }

        private void toolSalePrice_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.SalePrice);

        }

        private void toolWeight_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.Weight);

        }

        private void toolCategory_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.Category);
        }

        private void toolUpselling_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.Upselling);
        }

        private void toolLatest_Click(object sender, EventArgs e)
        {

            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.Latest);
        }

        private void toolHotsale_Click(object sender, EventArgs e)
        {

            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.Hotsale);
        }

        private void toolRecommended_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.Recommended);
        }

        private void toolSpecialOffer_Click(object sender, EventArgs e)
        {
            if (!this.IsShopLoaded)
            {
                MessageBox.Show("当前没有打开任何店铺!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            IList<DataGridViewRow> selectedRows = this.SelectedRows;
            if (selectedRows.Count == 0)
            {
                MessageBox.Show("请先选择需要导出的商品!", "批量修改库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FormFactory.ShowDialog(this, typeof(UpdateProductsForm), this.currentShopName, selectedRows, UpdateType.SpecialOffer);
        }

        private void dgProducts_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// Turns the grid's mouse selection into check changes. With Ctrl held, each highlighted
        /// row flips. A single highlighted row flips. Several highlighted rows without Ctrl (for
        /// example a drag or Shift range) become the only checked rows. Example: Shift-selecting
        /// rows 2 to 4 leaves exactly 2, 3 and 4 checked.
        /// </summary>
        private void dgProducts_MouseUp(object sender, MouseEventArgs e)
        {
            
            // Skips the mouse-up that ends a double click whose edit was saved, so that row is not
            // toggled.
            if (skipNextMouseUp)
            {
                skipNextMouseUp = false;
                return;
            }
            // With nothing highlighted, the checks stay as they are and no recolouring happens.
            if (this.dgProducts.SelectedRows.Count > 0)
            {
                if ((Control.ModifierKeys & Keys.Control) != 0)
                {
                    foreach (DataGridViewRow dr in this.dgProducts.SelectedRows)
                    {
                        dr.Cells[0].Value = Convert.ToInt32(dr.Cells[0].Value) == 1 ? 0 : 1;
                    }
                }
                else if (this.dgProducts.SelectedRows.Count == 1)
                {
                    this.dgProducts.SelectedRows[0].Cells[0].Value = Convert.ToInt32(this.dgProducts.SelectedRows[0].Cells[0].Value) == 1 ? 0 : 1;
                }
                else
                {
                    // Every row is unchecked first, so only the highlighted ones end up checked.
                    foreach (DataGridViewRow dr in this.dgProducts.Rows)
                    {
                        dr.Cells[0].Value = 0;
                    }
                    foreach (DataGridViewRow dr in this.dgProducts.SelectedRows)
                    {
                        dr.Cells[0].Value = 1;
                    }
                }

                // The pending edit is committed before recolouring, so the colour loop reads the
                // new values.
                this.dgProducts.EndEdit();
                for (int i = 0; i < this.dgProducts.Rows.Count; i++)
                {
                    if (Convert.ToInt32(dgProducts.Rows[i].Cells[0].Value) == 1)
                    {
                        this.dgProducts.Rows[i].DefaultCellStyle.BackColor = Color.RoyalBlue;
                        this.dgProducts.Rows[i].DefaultCellStyle.ForeColor = Color.White;
                    }
                    else if (i % 2 != 0)
                    {
                        this.dgProducts.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(192, 255, 255);
                        this.dgProducts.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                    }
                    else
                    {
                        this.dgProducts.Rows[i].DefaultCellStyle.BackColor = Color.White;
                        this.dgProducts.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                    }
                    this.dgProducts.EndEdit();
                    // Clearing the selection also means the next click starts with no highlighted
                    // rows, so a single click always takes the one-row toggle branch.
                    this.dgProducts.ClearSelection();
                }
            }
        }

        private void dgProducts_Paint(object sender, PaintEventArgs e)
        {
           
        }

    }
}
