/*
 * Stand-in for WSE 3.0 (Microsoft.Web.Services3), which is not to be had here. It keeps only what
 * the Agent part calls: a SOAP client protocol whose SetClientCredential makes every request carry
 * the UsernameToken's name and password (as an HTTP Basic Authorization header), the Policy
 * attribute, UsernameToken and PasswordOption.
 */
using System;
using System.Net;
using System.Text;
using System.Web.Services.Protocols;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : SoapHttpClientProtocol
    {
        private UsernameToken clientCredential;

        public void SetClientCredential<TSecurityToken>(TSecurityToken token) where TSecurityToken : UsernameToken
        {
            this.clientCredential = token;
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);
            if (this.clientCredential != null)
            {
                string pair = this.clientCredential.Username + ":" + this.clientCredential.Password;
                request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(pair));
            }
            return request;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PolicyAttribute : Attribute
    {
        public PolicyAttribute(string policyName)
        {
        }
    }
}

namespace Microsoft.Web.Services3.Security.Tokens
{
    public enum PasswordOption
    {
        SendNone = 0,
        SendHashed = 1,
        SendPlainText = 2
    }

    public class UsernameToken
    {
        private readonly string username;
        private readonly string password;

        public UsernameToken(string username, string password, PasswordOption passwordOption)
        {
            this.username = username;
            this.password = password;
        }

        public string Username
        {
            get { return this.username; }
        }

        public string Password
        {
            get { return this.password; }
        }
    }
}
