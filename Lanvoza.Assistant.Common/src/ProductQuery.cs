/*
 * Holds optional search filters for products: name and SKU text plus nullable category and brand
 * ids, all unset on a new instance.
 */
namespace Lanvoza.Assistant.Common
{
    /// <summary>
    /// 商品搜索类实体
    /// </summary>
    public class ProductQuery
    {
        private string productName;

        public string ProductName
        {
            get { return productName; }
            set { productName = value; }
        }
        private string sku;

        public string SKU
        {
            get { return sku; }
            set { sku = value; }
        }
        /// <summary>
        /// Nullable, so an unset category stays distinct from id 0.
        /// </summary>
        private int? categoryId;

        public int? CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        private int? brandId;

        public int? BrandId
        {
            get { return brandId; }
            set { brandId = value; }
        }
    }
}
