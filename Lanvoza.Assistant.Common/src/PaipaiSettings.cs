/*
 * Stores one set of listing choices as independent get/set properties: text options, a day count,
 * decimal amounts and on/off flags. Nothing is validated or cross-checked, and unset members keep
 * the default null, 0 or false.
 */
namespace Lanvoza.Assistant.Common
{
    public class PaipaiSettings
    {
        /// <summary>
        /// Free text with no fixed list of allowed values enforced here.
        /// </summary>
        private string saleType;

        public string SaleType
        {
            get { return saleType; }
            set { saleType = value; }
        }
        private string newOld;

        public string NewOld
        {
            get { return newOld; }
            set { newOld = value; }
        }
        /// <summary>
        /// No range check; zero and negative values are kept as given.
        /// </summary>
        private int day;

        public int Day
        {
            get { return day; }
            set { day = value; }
        }
        /// <summary>
        /// Stored exactly as assigned; no rounding or sign check happens here.
        /// </summary>
        private decimal addMoney;

        public decimal AddMoney
        {
            get { return addMoney; }
            set { addMoney = value; }
        }
        /// <summary>
        /// A string, so any format is accepted; it is not parsed into the amounts below.
        /// </summary>
        private string freight;

        public string Freight
        {
            get { return freight; }
            set { freight = value; }
        }

        private string payment;

        public string Payment
        {
            get { return payment; }
            set { payment = value; }
        }

        /// <summary>
        /// Independent of Payment; setting one does not change the other.
        /// </summary>
        private bool supportTenpay;

        public bool SupportTenpay
        {
            get { return supportTenpay; }
            set { supportTenpay = value; }
        }

        private decimal postMoney;

        public decimal PostMoney
        {
            get { return postMoney; }
            set { postMoney = value; }
        }

        private decimal kuaidiMoney;

        public decimal KuaidiMoney
        {
            get { return kuaidiMoney; }
            set { kuaidiMoney = value; }
        }
        private bool fapiao;

        public bool Fapiao
        {
            get { return fapiao; }
            set { fapiao = value; }
        }
        private bool baoxiu;

        public bool Baoxiu
        {
            get { return baoxiu; }
            set { baoxiu = value; }
        }
        private bool chongfa;

        public bool Chongfa
        {
            get { return chongfa; }
            set { chongfa = value; }
        }
        /// <summary>
        /// Starts false here, unlike ProductInfo.Upselling, which defaults to true.
        /// </summary>
        private bool upselling;

        public bool UpSelling
        {
            get { return upselling; }
            set { upselling = value; }
        }
        private bool commend;

        public bool Commend
        {
            get { return commend; }
            set { commend = value; }
        }
    }
}
