/*
 * Pairs a numeric status code with its display name; the single constructor demands both, and
 * setters allow later changes.
 */
namespace Lanvoza.Assistant.Common
{
    public class ProductStatusData
    {
        private int statusCode;

        public int StatusCode
        {
            get { return statusCode; }
            set { statusCode = value; }
        }
        private string statusName;

        public string StatusName
        {
            get { return statusName; }
            set { statusName = value; }
        }

        /// <summary>
        /// No parameterless constructor exists, so every instance starts with both values given.
        /// </summary>
        public ProductStatusData(int _statusCode, string _statusName)
        {
            this.statusCode = _statusCode;
            this.statusName = _statusName;
        }
    }
}
