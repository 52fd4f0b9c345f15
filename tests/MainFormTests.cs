/*
 * Checks the main window's product deletion and shop switching on shops built by TestShop. Each
 * test adds products, opens a MainForm on the shop, checks grid rows by name and runs private
 * event handlers by name through TestShop, answering message boxes with a given result and
 * collecting their texts. After the form is disposed, the tests read the shop's storage through
 * ShopHelper and the file system, so they check what was saved and not only what the grid shows.
 * xUnit makes a fresh instance per test, so the source picture and the shop exist for one test
 * only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The main window's delete menu (product alone, product with its pictures) on checked grid
    /// rows, the checks its product actions make first, and switching or deleting the open shop.
    /// Runs under Xvfb.
    /// </summary>
    public class MainFormTests : System.IDisposable
    {
        /// <summary>
        /// A new shop for each test, disposed after the test together with the source picture.
        /// </summary>
        private readonly TestShop shop = new TestShop();
        private readonly string picture = TestShop.Output + "pb-picture.jpg";

        public MainFormTests()
        {
            // Three bytes are enough here: Add only needs a file at this path to store a copy of
            // in the shop.
            File.WriteAllBytes(this.picture, new byte[] { 1, 2, 3 });
        }

        public void Dispose()
        {
            this.shop.Dispose();
            File.Delete(this.picture);
        }

        [Fact]
        public void DeleteJustProductKeepsItsPicture()
        {
            int id = this.shop.Add("甲", 1m, this.picture);
            // A second, unchecked product shows that the delete removes only the checked row.
            this.shop.Add("乙", 1m);
            // The path the shop keeps for the product's picture, read now because the product
            // record is gone after the delete.
            string stored = ShopHelper.GetProduct(id, this.shop.Name).InFocusImageUrl;
            using (MainForm main = this.shop.OpenMain())
            {
                TestShop.Check(main, "甲");
                List<string> messages = TestShop.Drive(main, "deleteJustProductMenuItem_Click", DialogResult.Yes);
                Assert.Equal(new[] { "确定要删除选中的商品吗？" }, messages);
                Assert.Equal(new[] { "乙" }, TestShop.Names(main));
            }
            Assert.Null(ShopHelper.GetProduct(id, this.shop.Name));
            // Deleting only the product leaves its stored picture on disk.
            Assert.True(File.Exists(stored));
        }

        [Fact]
        public void DeleteProductAndPictureRemovesTheStoredPicture()
        {
            int id = this.shop.Add("甲", 1m, this.picture);
            string stored = ShopHelper.GetProduct(id, this.shop.Name).InFocusImageUrl;
            // The stored picture is a copy in the shop's own images folder, so the later
            // File.Exists check is about that copy and not the source file.
            Assert.StartsWith(this.shop.Folder + "images/", stored);
            using (MainForm main = this.shop.OpenMain())
            {
                TestShop.Check(main, "甲");
                TestShop.Drive(main, "productAndImageMenuItem_Click", DialogResult.Yes);
                Assert.Empty(TestShop.Names(main));
            }
            Assert.Null(ShopHelper.GetProduct(id, this.shop.Name));
            Assert.False(File.Exists(stored));
        }

        [Fact]
        public void OpeningAnotherShopListsAllItsProductsWhateverCategoryWasPicked()
        {
            // Gives the first shop a top-level category (no parent, depth 1), so the tree has a
            // node to click.
            ShopHelper.UpdateCategories(TestShop.Lookup("Categories", "CategoryId", "CategoryName", "ParentCategoryId", "Depth", "DisplaySequence",
                new object[] { 7, "旅行箱", DBNull.Value, 1, 1 }), this.shop.Name);
            using (TestShop other = new TestShop())
            {
                other.Add("乙", 1m);
                using (MainForm main = this.shop.OpenMain())
                {
                    TreeView tree = TestShop.Get<TreeView>(main, "tvCategories");
                    // Picking a tree node filters the grid; after LoadShop switches to the other
                    // shop, that filter must no longer limit the list.
                    TestShop.Call(main, "tvCategories_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0].Nodes[0], MouseButtons.Left, 1, 0, 0));
                    TestShop.Call(main, "LoadShop", other.Name);
                    Assert.Equal(new[] { "乙" }, TestShop.Names(main));
                }
            }
        }

        [Fact]
        public void DeletingTheOpenShopDisablesTheShopActions()
        {
            using (TestShop other = new TestShop())
            using (MainForm main = this.shop.OpenMain())
            {
                // Building the shop menu while a shop is open enables the shop actions, so the
                // later asserts have something to see turned off.
                TestShop.Call(main, "CreateShopMenu", LocalHelper.GetAllShop());
                Assert.True(TestShop.Get<ToolStripItem>(main, "toolSelectProduct").Enabled);
                // The shop is removed from storage while the form still has it open; running the
                // manage handler afterwards must clear the current shop and disable its actions.
                LocalHelper.DeleteShop(this.shop.Name);
                TestShop.Drive(main, "manageShopMenuItem_Click");
                Assert.Null(TestShop.Get<string>(main, "currentShopName"));
                Assert.False(TestShop.Get<ToolStripItem>(main, "toolSelectProduct").Enabled);
                Assert.False(TestShop.Get<ToolStripItem>(main, "addProduct").Enabled);
            }
        }

        [Fact]
        public void ProductActionsNeedAnOpenShopCheckedRowsAndAYes()
        {
            this.shop.Add("甲", 1m);
            using (MainForm main = new MainForm())
            {
                // No shop is opened here; CreateControl only creates the form's handle without
                // showing it.
                main.CreateControl();
                // Each handler stops at the missing shop with this single message, before any
                // selection check.
                Assert.Equal(new[] { "当前没有打开任何店铺!" }, TestShop.Drive(main, "deleteJustProductMenuItem_Click"));
                Assert.Equal(new[] { "当前没有打开任何店铺!" }, TestShop.Drive(main, "toolStock_Click"));
            }
            using (MainForm main = this.shop.OpenMain())
            {
                // With a shop open but nothing checked, delete and export each report their own
                // missing selection.
                Assert.Equal(new[] { "请先选择需要删除的商品!" }, TestShop.Drive(main, "productAndImageMenuItem_Click"));
                Assert.Equal(new[] { "请先选择需要导出的商品!" }, TestShop.Drive(main, "toolWeight_Click"));
                TestShop.Check(main, "甲");
                // A click on the check column's header (row -1) is no row's click.
                TestShop.Call(main, "dgProducts_CellContentClick", main, new DataGridViewCellEventArgs(0, -1));
                // Answering No to the confirmation leaves the checked product in the grid.
                TestShop.Drive(main, "deleteJustProductMenuItem_Click", DialogResult.No);
                Assert.Equal(new[] { "甲" }, TestShop.Names(main));
            }
        }
    }
}
