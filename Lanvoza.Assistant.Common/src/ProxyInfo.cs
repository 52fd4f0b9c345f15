/*
 * Holds proxy settings as plain get/set properties with no validation: whether a proxy is used,
 * its host and port, and whether it needs a user name and password.
 */
namespace Lanvoza.Assistant.Common
{
    public class ProxyInfo
    {
        private bool useProxy;

        public bool UseProxy
        {
            get { return useProxy; }
            set { useProxy = value; }
        }

        private string host;

        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        private int port;

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// Username and Password matter only when this is true; nothing here ties them together.
        /// </summary>
        private bool needLogin;

        public bool NeedLogin
        {
            get { return needLogin; }
            set { needLogin = value; }
        }

        private string username;

        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        private string password;

        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
