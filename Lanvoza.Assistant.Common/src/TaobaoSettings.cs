/*
 * Keeps one set of listing options as separate get/set properties covering text choices, a day
 * count, group price and quantity, decimal amounts and on/off flags. It performs no checks and
 * links no two properties, so every member holds whatever was last assigned, starting from null, 0
 * or false.
 */
namespace Lanvoza.Assistant.Common
{
    public class TaobaoSettings
    {
        /// <summary>
        /// Free text; not checked against any list of values.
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
        /// Any int is kept, including zero or negatives.
        /// </summary>
        private int day;

        public int Day
        {
            get { return day; }
            set { day = value; }
        }
        /// <summary>
        /// Set independently of GroupQuantity; nothing here requires both or checks one against the
        /// other.
        /// </summary>
        private decimal groupPrice;

        public decimal GroupPrice
        {
            get { return groupPrice; }
            set { groupPrice = value; }
        }
        /// <summary>
        /// Zero is the default and is not rejected.
        /// </summary>
        private int groupQuantity;

        public int GroupQuantity
        {
            get { return groupQuantity; }
            set { groupQuantity = value; }
        }

        /// <summary>
        /// The decimal amounts are stored as given, without rounding or a sign check.
        /// </summary>
        private decimal addMoney;

        public decimal AddMoney
        {
            get { return addMoney; }
            set { addMoney = value; }
        }
        /// <summary>
        /// Text, not a number; it is never converted into the amounts that follow.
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
        /// Separate from Payment; neither property updates the other.
        /// </summary>
        private bool supportAlipay;

        public bool SupportAlipay
        {
            get { return supportAlipay; }
            set { supportAlipay = value; }
        }

        private decimal postMoney;

        public decimal PostMoney
        {
            get { return postMoney; }
            set { postMoney = value; }
        }
        private decimal emsMoney;

        public decimal EmsMoney
        {
            get { return emsMoney; }
            set { emsMoney = value; }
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
        /// The bool flags through Dazhe all start false and change only through their setters.
        /// </summary>
        private bool cangku;

        public bool Cangku
        {
            get { return cangku; }
            set { cangku = value; }
        }
        private bool tuijian;

        public bool Tuijian
        {
            get { return tuijian; }
            set { tuijian = value; }
        }
        private bool dazhe;

        public bool Dazhe
        {
            get { return dazhe; }
            set { dazhe = value; }
        }
    }
}
