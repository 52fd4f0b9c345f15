/*
 * Each test gets a new shop with two top-level categories and two products, 甲 and 乙, both priced
 * 10. It opens the main window, checks 甲 only and drives a menu item through TestShop.Drive. Drive
 * runs the callback against the dialog it opens and returns the messages shown. The theory fills
 * in the one input each update type needs and compares 甲's new value with the expected one, while
 * 乙 must keep its earlier value. The fact collects every refusal, in order, and checks that 甲 kept
 * its stock, cost price and weight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The main window's bulk edits (批量修改): each kind opens UpdateProductsForm on the checked
    /// rows, whose save changes those products only and reloads the grid; and the checks the
    /// dialog makes on what is typed. Runs under Xvfb.
    /// </summary>
    public class BulkUpdateTests : IDisposable
    {
        private readonly TestShop shop = new TestShop();
        private readonly int changed;
        private readonly int other;

        public BulkUpdateTests()
        {
            // Two categories with ids 1 and 2, both at depth 1 with no parent, so the Category
            // case can move 甲 from its category to id 2.
            ShopHelper.UpdateCategories(TestShop.Lookup("Categories", "CategoryId", "CategoryName", "ParentCategoryId", "Depth", "DisplaySequence",
                new object[] { 1, "箱包", DBNull.Value, 1, 1 }, new object[] { 2, "钱包", DBNull.Value, 1, 2 }), this.shop.Name);
            this.changed = this.shop.Add("甲", 10m);
            this.other = this.shop.Add("乙", 10m);
        }

        public void Dispose()
        {
            this.shop.Dispose();
        }

        [Theory]
        [InlineData(UpdateType.Stock, "toolStock_Click", 50)]
        [InlineData(UpdateType.CostPrice, "toolCostPrice_Click", 20)]
        [InlineData(UpdateType.MarketPrice, "toolMarketPrice_Click", 99.5)]
        [InlineData(UpdateType.SalePrice, "toolSalePrice_Click", 15)]
        [InlineData(UpdateType.Weight, "toolWeight_Click", 400)]
        [InlineData(UpdateType.Category, "toolCategory_Click", 2)]
        [InlineData(UpdateType.Upselling, "toolUpselling_Click", true)]
        [InlineData(UpdateType.Latest, "toolLatest_Click", true)]
        [InlineData(UpdateType.Hotsale, "toolHotsale_Click", true)]
        [InlineData(UpdateType.Recommended, "toolRecommended_Click", true)]
        [InlineData(UpdateType.SpecialOffer, "toolSpecialOffer_Click", true)]
        public void BulkUpdateChangesTheCheckedProducts(UpdateType type, string menuItem, object expected)
        {
            // This reads 乙's value before the window opens, so the last assertion can show that
            // the bulk edit touched only the checked row.
            object before = Value(ShopHelper.GetProduct(this.other, this.shop.Name), type);
            using (MainForm main = this.shop.OpenMain())
            {
                TestShop.Check(main, "甲");
                Assert.Empty(TestShop.Drive(main, menuItem, DialogResult.OK, dialog =>
                {
                    // The one page the type keeps is shown.
                    Assert.True(TestShop.Get<TabControl>(dialog, "tabControlUpdate").SelectedTab.Visible);
                    // The five flag types have no case, so their dialog is saved as it opens. A
                    // true result shows that saving alone sets the flag.
                    switch (type)
                    {
                        case UpdateType.Stock:
                            Text(dialog, "txtNewData", "50");
                            break;
                        case UpdateType.CostPrice:
                            // This uses a formula instead of a typed value: cost price 10 × 2
                            // gives the expected 20.
                            Formula(dialog, "*", "2");
                            break;
                        case UpdateType.MarketPrice:
                            Text(dialog, "txtNewData", "99.5");
                            break;
                        case UpdateType.SalePrice:
                            // The formula takes cost price 10 as its base, so adding 5 gives 15.
                            // If this item were not chosen, the base would be whatever the combo
                            // box starts with.
                            TestShop.Get<ComboBox>(dialog, "cobPriceType").SelectedItem = "成本价";
                            Formula(dialog, "+", "5");
                            break;
                        case UpdateType.Weight:
                            // Weight 500, the value the fact confirms for an untouched product,
                            // minus 100 gives the expected 400.
                            Formula(dialog, "-", "100");
                            break;
                        case UpdateType.Category:
                            TestShop.Get<ComboBox>(dialog, "dropCategories").SelectedValue = 2;
                            break;
                    }
                    TestShop.Get<Button>(dialog, "btnSave").PerformClick();
                }));
                // The grid was reloaded, which clears the checks.
                Assert.All(TestShop.Get<DataGridView>(main, "dgProducts").Rows.Cast<DataGridViewRow>(), r => Assert.Null(r.Cells[0].Value));
            }
            // Both sides go through Convert.ToDecimal, so int, decimal and bool values compare
            // alike. For example, Stock 50 gives 50m and a flag true gives 1m on both sides.
            Assert.Equal(Convert.ToDecimal(expected), Convert.ToDecimal(Value(ShopHelper.GetProduct(this.changed, this.shop.Name), type)));
            Assert.Equal(before, Value(ShopHelper.GetProduct(this.other, this.shop.Name), type));
        }

        [Fact]
        public void BulkUpdateRefusesBadNumbers()
        {
            List<string> messages = new List<string>();
            using (MainForm main = this.shop.OpenMain())
            {
                TestShop.Check(main, "甲");
                messages.AddRange(TestShop.Drive(main, "toolStock_Click", DialogResult.OK, dialog =>
                {
                    this.Save(dialog, "txtNewData", "");
                    this.Save(dialog, "txtNewData", "3.5");
                    // With a null factor, txtData is left for the next Save to fill, so that "0"
                    // is tried against the multiply formula.
                    Formula(dialog, "*", null);
                    this.Save(dialog, "txtData", "0");
                }));
                messages.AddRange(TestShop.Drive(main, "toolCostPrice_Click", DialogResult.OK, dialog =>
                {
                    this.Save(dialog, "txtNewData", "abc");
                    this.Save(dialog, "txtNewData", "");
                    this.Save(dialog, "txtNewData", "1.2.3");
                    Formula(dialog, "-", null);
                    this.Save(dialog, "txtData", "-2");
                }));
                messages.AddRange(TestShop.Drive(main, "toolWeight_Click", DialogResult.OK, dialog => this.Save(dialog, "txtNewData", "x")));
            }
            // There are eight messages for eight refused saves, in call order. Empty, "abc" and
            // "1.2.3" all give the same cost-price message, while the stock and weight boxes ask
            // for whole numbers.
            Assert.Equal(new[] { "请输入新商品库存", "新商品库存应输入整数", "计算值应输入正实数", "新商品成本价应输入实数", "新商品成本价应输入实数", "新商品成本价应输入实数", "计算值应输入正实数", "新商品重量应输入整数" }, messages);
            ProductInfo product = ShopHelper.GetProduct(this.changed, this.shop.Name);
            // Stock 10, cost price 10 and weight 500 show that none of the refused saves reached
            // the shop.
            Assert.Equal(new object[] { 10, 10m, 500 }, new object[] { product.Stock, product.CostPrice, product.Weight });
        }

        /// <summary>Types text into the box and clicks 确定, which must refuse it and stay open.</summary>
        private void Save(Form dialog, string box, string text)
        {
            Text(dialog, box, text);
            TestShop.Get<Button>(dialog, "btnSave").PerformClick();
            // A refused input leaves the dialog shown. An accepted input would close it and end
            // the Drive callback.
            Assert.True(dialog.Visible);
        }

        private static void Text(Form dialog, string box, string text)
        {
            TestShop.Get<TextBox>(dialog, box).Text = text;
        }

        private static void Formula(Form dialog, string op, string factor)
        {
            TestShop.Get<RadioButton>(dialog, "radUserFormula").Checked = true;
            TestShop.Get<ComboBox>(dialog, "comFormula").SelectedItem = op;
            // A null factor only picks the formula, so a following Save can type the factor and
            // check its refusal.
            if (factor != null)
                Text(dialog, "txtData", factor);
        }

        private static object Value(ProductInfo product, UpdateType type)
        {
            switch (type)
            {
                case UpdateType.Stock: return product.Stock;
                case UpdateType.CostPrice: return product.CostPrice;
                case UpdateType.MarketPrice: return product.MarketPrice;
                case UpdateType.SalePrice: return product.SalePrice;
                case UpdateType.Weight: return product.Weight;
                case UpdateType.Category: return product.CategoryId;
                case UpdateType.Upselling: return product.Upselling;
                case UpdateType.Latest: return product.Latest;
                case UpdateType.Hotsale: return product.Hotsale;
                case UpdateType.Recommended: return product.Recommended;
                // SpecialOffer is reached only through the default branch, so any update type
                // without its own case also reads SpecialOffer.
                default: return product.SpecialOffer;
            }
        }
    }
}
