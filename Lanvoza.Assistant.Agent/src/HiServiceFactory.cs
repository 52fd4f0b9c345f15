/*
 * Builds LanvozaService SOAP clients that are ready to call. Each overload creates a new client,
 * points it at the given URL, attaches a WSE username token, and then either sets an HTTP proxy or
 * sets Proxy to null. The two overloads differ only in where the settings come from: a ShopInfo,
 * or separate arguments plus a ProxyInfo.
 */
using Lanvoza.Assistant.Common;
using Microsoft.Web.Services3.Security.Tokens;
using System.Net;
using System.Web.Services.Protocols;

namespace Lanvoza.Assistant.Agent
{
    public static class HiServiceFactory
    {
        public static LanvozaService GetServiceInstance(ShopInfo shop)
        {            
            LanvozaService lanvozaService = new LanvozaService();
            // PasswordOption.SendPlainText puts the password itself into the token rather than a
            // digest of it.
            UsernameToken credential = new UsernameToken(shop.AdminName, shop.Password, PasswordOption.SendPlainText);
            lanvozaService.Url = shop.ServiceUrl;
            lanvozaService.SoapVersion = SoapProtocolVersion.Default;
            lanvozaService.SetClientCredential<UsernameToken>(credential);
            // Proxy credentials are attached only when ProxyNeedLogin is set, so a proxy without
            // that flag is contacted with no login.
            if (shop.UseProxy)
            {
                // WebProxy(host, port) builds the proxy address from the host and port, so the
                // address should be a bare host name and not a full URI.
                WebProxy proxy = new WebProxy(shop.ProxyAddress, shop.ProxyPort);
                if (shop.ProxyNeedLogin)
                {
                    proxy.Credentials = new NetworkCredential(shop.ProxyUsername, shop.ProxyPassword);
                }

                lanvozaService.Proxy = proxy;
            }
            else
            {
                lanvozaService.Proxy = null;
            }
            return lanvozaService;
        }


        /// <summary>
        /// Unlike the ShopInfo overload, this one accepts a null proxy, and that takes the same
        /// path as UseProxy being false.
        /// </summary>
        public static LanvozaService GetServiceInstance(string url, string username, string password, ProxyInfo proxy)
        {
            LanvozaService lanvozaService = new LanvozaService();
            UsernameToken credential = new UsernameToken(username, password, PasswordOption.SendPlainText);
            lanvozaService.Url = url;
            lanvozaService.SoapVersion = SoapProtocolVersion.Default;
            lanvozaService.SetClientCredential<UsernameToken>(credential);
            if ((proxy != null) && proxy.UseProxy)
            {
                WebProxy webProxy = new WebProxy(proxy.Host, proxy.Port);
                if (proxy.NeedLogin)
                {
                    webProxy.Credentials = new NetworkCredential(proxy.Username, proxy.Password);
                }
                lanvozaService.Proxy = webProxy;
            }
            else
            {
                lanvozaService.Proxy = null;
            }
            return lanvozaService;
        }
    }
}
