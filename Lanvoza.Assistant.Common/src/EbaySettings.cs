/*
 * Holds one set of listing options as independent properties with no validation or defaults beyond
 * the language's: null strings, zero numbers and false flags.
 */
namespace Lanvoza.Assistant.Common
{
    public class EbaySettings
    {
        /// <summary>
        /// Free text; nothing here restricts it to a fixed set of values.
        /// </summary>
        private string saleType;

        public string SaleType
        {
            get { return saleType; }
            set { saleType = value; }
        }
        /// <summary>
        /// Any int is accepted, including zero or negatives; no range is enforced here.
        /// </summary>
        private int day;

        public int Day
        {
            get { return day; }
            set { day = value; }
        }
        /// <summary>
        /// The decimal amounts here are stored as given, with no rounding, currency or sign check.
        /// </summary>
        private decimal startMoney;

        public decimal StartMoney
        {
            get { return startMoney; }
            set { startMoney = value; }
        }
        /// <summary>
        /// Kept as a string rather than a number, unlike the decimal amounts that follow.
        /// </summary>
        private string freight;

        public string Freight
        {
            get { return freight; }
            set { freight = value; }
        }

        /// <summary>
        /// Flag stored alone; no amount field depends on it here.
        /// </summary>
        private bool supportAnfutong;

        public bool SupportAnfutong
        {
            get { return supportAnfutong; }
            set { supportAnfutong = value; }
        }
        private decimal postMoney;

        public decimal PostMoney
        {
            get { return postMoney; }
            set { postMoney = value; }
        }
        private decimal fastMoney;

        public decimal FastMoney
        {
            get { return fastMoney; }
            set { fastMoney = value; }
        }
        private decimal tongchengMoney;

        public decimal TongchengMoney
        {
            get { return tongchengMoney; }
            set { tongchengMoney = value; }
        }
        private decimal yidiMoney;

        public decimal YidiMoney
        {
            get { return yidiMoney; }
            set { yidiMoney = value; }
        }
        private decimal emsMoney;

        public decimal EmsMoney
        {
            get { return emsMoney; }
            set { emsMoney = value; }
        }
        private bool tuihuanhuo;

        public bool Tuihuanhuo
        {
            get { return tuihuanhuo; }
            set { tuihuanhuo = value; }
        }

        /// <summary>
        /// Also free text; left null until assigned.
        /// </summary>
        private string newOld;

        public string NewOld
        {
            get { return newOld; }
            set { newOld = value; }
        }
    }
}
