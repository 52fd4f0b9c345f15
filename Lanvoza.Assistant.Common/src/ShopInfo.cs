/*
 * Carries one shop's settings: identity, service address, admin login, key and IV text, version,
 * enabled flag and proxy details. LocalProvider fills it from a Shop table row and writes it back,
 * and nothing here validates or links the fields.
 */
namespace Lanvoza.Assistant.Common
{
    public class ShopInfo
    {
        /// <summary>
        /// Set from the ShopID column on read; CreateShop does not insert it, while UpdateShop uses
        /// it to find the row.
        /// </summary>
        private int shopId;

        public int ShopId
        {
            get { return shopId; }
            set { shopId = value; }
        }

        private string shopName;

        public string ShopName
        {
            get { return shopName; }
            set { shopName = value; }
        }

        private string serviceUrl;

        public string ServiceUrl
        {
            get { return serviceUrl; }
            set { serviceUrl = value; }
        }

        private string adminName;

        public string AdminName
        {
            get { return adminName; }
            set { adminName = value; }
        }

        /// <summary>
        /// LocalProvider writes and reads this value exactly as given.
        /// </summary>
        private string password;

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        private string key;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        private string iv;

        public string IV
        {
            get { return iv; }
            set { iv = value; }
        }

        private string domainName;

        public string DomainName
        {
            get { return domainName; }
            set { domainName = value; }
        }

        /// <summary>
        /// May be null after a read, since a NULL ShopVersion column is skipped.
        /// </summary>
        private string shopVersion;

        public string ShopVersion
        {
            get { return shopVersion; }
            set { shopVersion = value; }
        }

        private bool enabled;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// When false, LocalProvider stores NULL for the proxy address, port, user name and
        /// password whatever they hold, so reading back gives null and 0.
        /// </summary>
        private bool useProxy;

        public bool UseProxy
        {
            get { return useProxy; }
            set { useProxy = value; }
        }

        private string proxyAddress;

        public string ProxyAddress
        {
            get { return proxyAddress; }
            set { proxyAddress = value; }
        }

        private int proxyPort;

        public int ProxyPort
        {
            get { return proxyPort; }
            set { proxyPort = value; }
        }

        /// <summary>
        /// Stored regardless of UseProxy, but the proxy user name and password are kept only when
        /// both flags are true.
        /// </summary>
        private bool proxyNeedLogin;

        public bool ProxyNeedLogin
        {
            get { return proxyNeedLogin; }
            set { proxyNeedLogin = value; }
        }

        private string proxyUsername;

        public string ProxyUsername
        {
            get { return proxyUsername; }
            set { proxyUsername = value; }
        }

        private string proxyPassword;

        public string ProxyPassword
        {
            get { return proxyPassword; }
            set { proxyPassword = value; }
        }
    }
}
