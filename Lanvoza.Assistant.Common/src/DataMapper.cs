/*
 * Builds a ProductInfo from one database record and rewrites user search text for use in a LIKE
 * pattern. PopulateProduct reads the record column by column, skipping DBNull for optional columns
 * and casting the rest directly, so the record must carry every column it names with matching .NET
 * types. CleanSearchString stands alone and only rewrites the string it is given.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
namespace Lanvoza.Assistant.Common
{
    public class DataMapper
    {
        public static ProductInfo PopulateProduct(IDataRecord reader)
        {
            // A null record yields null rather than an empty product.
            if (reader == null)
                return null;

            ProductInfo info = new ProductInfo();

            // Each cast unboxes, so the column's provider type must match exactly (Int32 for int,
            // Decimal for decimal, and so on), or an InvalidCastException is thrown.
            if (reader["CategoryId"] != DBNull.Value)
                info.CategoryId = (int)reader["CategoryId"];
            if (reader["TypeId"] != DBNull.Value)
                info.TypeId = (int)reader["TypeId"];
            // ProductId, ProductName, the five flag columns and SalePrice are read without a
            // DBNull check; a NULL in any of them makes the cast throw.
            info.ProductId = (int)reader["ProductId"];
            if (reader["BrandId"] != DBNull.Value)
                info.BrandId = (int)reader["BrandId"];
            if (reader["SKU"] != DBNull.Value)
                info.SKU = (string)reader["SKU"];
            if (reader["SupplierId"] != DBNull.Value)
                info.SupplierId = (int)reader["SupplierId"];
            info.ProductName = (string)reader["ProductName"];
            if (reader["ShortDescription"] != DBNull.Value)
                info.ShortDescription = (string)reader["ShortDescription"];
            if (reader["Unit"] != DBNull.Value)
                info.Unit = (string)reader["Unit"];
            if (reader["Weight"] != DBNull.Value)
                info.Weight = (int)reader["Weight"];
            if (reader["Description"] != DBNull.Value)
                info.Description = (string)reader["Description"];
            if (reader["Title"] != DBNull.Value)
                info.Title = (string)reader["Title"];
            if (reader["Meta_Description"] != DBNull.Value)
                info.Meta_Description = (string)reader["Meta_Description"];
            if (reader["Meta_Keywords"] != DBNull.Value)
                info.Meta_Keywords = (string)reader["Meta_Keywords"];
            if (reader["ThumbnailsUrl"] != DBNull.Value)
                info.ThumbnailsUrl = (string)reader["ThumbnailsUrl"];
            if (reader["InFocusImageUrl"] != DBNull.Value)
                info.InFocusImageUrl = (string)reader["InFocusImageUrl"];
            info.Recommended = (bool)reader["Recommended"];
            info.Hotsale = (bool)reader["Hotsale"];
            info.Latest = (bool)reader["Latest"];
            info.SpecialOffer = (bool)reader["SpecialOffer"];
            if (reader["CostPrice"] != DBNull.Value)
                info.CostPrice = (decimal)reader["CostPrice"];
            if (reader["MarketPrice"] != DBNull.Value)
                info.MarketPrice = (decimal)reader["MarketPrice"];
            info.SalePrice = (decimal)reader["SalePrice"];
            info.Upselling = (bool)reader["Upselling"];
            if (reader["Stock"] != DBNull.Value)
                info.Stock = (int)reader["Stock"];
            if (reader["QuantityLimit"] != DBNull.Value)
                info.QuantityLimit = (int)reader["QuantityLimit"];
            if (reader["MinQuantity"] != DBNull.Value)
                info.MinQuantity = (int)reader["MinQuantity"];
            if (reader["AddedDate"] != DBNull.Value)
                info.AddedDate = (DateTime)reader["AddedDate"];
            if (reader["VistiCounts"] != DBNull.Value)
                info.VistiCounts = (int)reader["VistiCounts"];
            if (reader["DisplaySequence"] != DBNull.Value)
                info.DisplaySequence = (int)reader["DisplaySequence"];
            // Stored as an integer and converted to ProductFrom; an integer with no matching
            // member still converts without error.
            if (reader["DataFrom"] != DBNull.Value)
                info.DataFrom = (ProductFrom)(int)reader["DataFrom"];
            if (reader["DataFromId"] != DBNull.Value)
                info.DataFromId = (string)reader["DataFromId"];

            return info;
        }

        /// <summary>
        /// Null or empty input returns null, not an empty string.
        /// </summary>
        public static string CleanSearchString(string searchString)
        {
            if (string.IsNullOrEmpty(searchString))
                return null;

            // Example: a*<b>x</b>'--y becomes a%x y. The '*' turns into the '%' wildcard, tags are
            // stripped, '--', ';' and both quote kinds become spaces, and runs of spaces collapse
            // to one; leading and trailing spaces are kept.
            searchString = searchString.Replace("*", "%");
            // Tags are removed before quotes are replaced, so a quote inside a tag goes out with
            // the tag.
            searchString = Regex.Replace(searchString, "<[^>]+>", "", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            searchString = Regex.Replace(searchString, "--|;|'|\"", " ", RegexOptions.Multiline | RegexOptions.Compiled);
            searchString = Regex.Replace(searchString, " {1,}", " ", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
            return searchString;
        }
    }
}
