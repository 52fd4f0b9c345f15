/*
 * Stand-in for the web shop's own server, which answers the program's SOAP calls
 * (Lanvoza.Assistant.Agent.LanvozaService) at http://<shop>/api.asmx. Debian's xsp4 does not start
 * on Mono 6.8, so this program hosts ASP.NET itself: an HttpListener on 127.0.0.1 hands each
 * request to HttpRuntime.ProcessRequest inside an application domain made by
 * ApplicationHost.CreateApplicationHost over this folder (which needs this assembly in bin/, where
 * the build copies it), and ASP.NET runs the plain .asmx service in api.asmx (class Api). Requests
 * for /Storage/<file> are answered with the stored image files.
 *
 * Start: mono ShopService.exe [port] [data folder]. Settings: ShopService.exe.config.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Lanvoza.Assistant.Common;

namespace ShopService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string home = AppDomain.CurrentDomain.BaseDirectory;
            NameValueCollection settings = ConfigurationManager.AppSettings;
            int port = int.Parse(args.Length > 0 ? args[0] : settings["Port"]);
            string folder = Path.GetFullPath(Path.Combine(home, args.Length > 1 ? args[1] : settings["DataFolder"]));

            // The shipped seed stays as it is; the service works on a copy of it.
            if (!File.Exists(Path.Combine(folder, ShopData.FileName)))
            {
                Directory.CreateDirectory(Path.Combine(folder, "Storage"));
                File.Copy(Path.Combine(home, "seed", ShopData.FileName), Path.Combine(folder, ShopData.FileName));
                foreach (string image in Directory.GetFiles(Path.Combine(home, "seed", "Storage")))
                    File.Copy(image, Path.Combine(folder, "Storage", Path.GetFileName(image)), true);
            }

            string password;
            using (Cryptographer crypto = new Cryptographer(false, true, settings["Key"], settings["IV"]))
            {
                password = crypto.Encrypt(settings["Password"]);
            }
            string domain = string.IsNullOrEmpty(settings["Domain"]) ? "127.0.0.1:" + port : settings["Domain"];

            ApiHost host = (ApiHost)ApplicationHost.CreateApplicationHost(typeof(ApiHost), "/", home);
            host.Start(port, folder, settings["AdminName"], password, domain, settings["Version"]);
            Console.WriteLine("Shop service stand-in at http://127.0.0.1:{0}/api.asmx, data in {1}", port, folder);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    /// <summary>
    /// Lives in the ASP.NET application domain: listens on 127.0.0.1 and hands requests to ASP.NET.
    /// </summary>
    public sealed class ApiHost : MarshalByRefObject
    {
        private HttpListener listener;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Start(int port, string folder, string adminName, string encryptedPassword, string domain, string version)
        {
            ShopData.Open(folder, adminName, encryptedPassword, domain, version);
            this.listener = new HttpListener();
            this.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            this.listener.Start();
            Thread thread = new Thread(this.Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context = this.listener.GetContext();
                ThreadPool.QueueUserWorkItem(Handle, context);
            }
        }

        private static void Handle(object state)
        {
            HttpListenerContext context = (HttpListenerContext)state;
            try
            {
                // ShopHelper.DownloadImage builds "http://host:port/" + "/Storage/x.jpg".
                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                if (path.StartsWith("Storage/", StringComparison.OrdinalIgnoreCase))
                {
                    SendStoredFile(context, Path.GetFileName(path));
                    return;
                }

                byte[] body;
                using (MemoryStream buffer = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(buffer);
                    body = buffer.ToArray();
                }
                string query = context.Request.Url.Query.TrimStart('?');
                HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context, path, query, body));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private static void SendStoredFile(HttpListenerContext context, string name)
        {
            string file = Path.Combine(ShopData.StorageFolder, name);
            if (name.Length == 0 || !File.Exists(file))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            string extension = Path.GetExtension(name).ToLowerInvariant();
            context.Response.ContentType = extension == ".png" ? "image/png" : extension == ".gif" ? "image/gif" : extension == ".jpg" || extension == ".jpeg" ? "image/jpeg" : "application/octet-stream";
            context.Response.Close(File.ReadAllBytes(file), false);
        }
    }

    /// <summary>
    /// One HttpListener request as ASP.NET sees it: its verb, headers and body, and a response
    /// that is buffered and sent when ASP.NET ends the request.
    /// </summary>
    internal sealed class ListenerWorkerRequest : SimpleWorkerRequest
    {
        private readonly HttpListenerContext context;
        private readonly byte[] body;
        private readonly MemoryStream output = new MemoryStream();

        public ListenerWorkerRequest(HttpListenerContext context, string page, string query, byte[] body)
            : base(page, query, TextWriter.Null)
        {
            this.context = context;
            this.body = body;
        }

        /// <summary>
        /// SimpleWorkerRequest reports GET for every request; this override takes the verb from the
        /// listener, so the program's SOAP calls reach ASP.NET with the method they were sent with.
        /// </summary>
        public override string GetHttpVerbName()
        {
            return this.context.Request.HttpMethod;
        }

        public override string GetHttpVersion()
        {
            return "HTTP/" + this.context.Request.ProtocolVersion;
        }

        public override string GetRemoteAddress()
        {
            return this.context.Request.RemoteEndPoint.Address.ToString();
        }

        public override int GetRemotePort()
        {
            return this.context.Request.RemoteEndPoint.Port;
        }

        public override string GetLocalAddress()
        {
            return this.context.Request.LocalEndPoint.Address.ToString();
        }

        public override int GetLocalPort()
        {
            return this.context.Request.LocalEndPoint.Port;
        }

        /// <summary>
        /// SimpleWorkerRequest hands ASP.NET no request headers; this override and the two after it
        /// read them from the listener, which is how the Authorization header that Api checks and
        /// the SOAP content type get through.
        /// </summary>
        public override string GetKnownRequestHeader(int index)
        {
            return this.context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return this.context.Request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            NameValueCollection headers = this.context.Request.Headers;
            System.Collections.Generic.List<string[]> unknown = new System.Collections.Generic.List<string[]>();
            foreach (string name in headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(name) < 0)
                    unknown.Add(new string[] { name, headers[name] });
            }
            return unknown.ToArray();
        }

        /// <summary>
        /// Unlike SimpleWorkerRequest, which gives ASP.NET no body, the whole body that Handle read
        /// beforehand is handed over here at once, so ReadEntityBody has nothing left to give and
        /// returns 0.
        /// </summary>
        public override byte[] GetPreloadedEntityBody()
        {
            return this.body;
        }

        public override bool IsEntireEntityBodyIsPreloaded()
        {
            return true;
        }

        public override int GetTotalEntityBodyLength()
        {
            return this.body.Length;
        }

        public override int ReadEntityBody(byte[] buffer, int size)
        {
            return 0;
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            this.context.Response.StatusCode = statusCode;
            this.context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            this.SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            // HttpListener sets these itself.
            switch (name.ToLowerInvariant())
            {
                case "content-length":
                case "transfer-encoding":
                case "connection":
                case "keep-alive":
                    return;
                case "content-type":
                    this.context.Response.ContentType = value;
                    return;
                default:
                    this.context.Response.AppendHeader(name, value);
                    return;
            }
        }

        /// <summary>
        /// SimpleWorkerRequest writes response bytes to its TextWriter, which is TextWriter.Null
        /// here; these overrides keep the bytes in the buffer instead, and EndOfRequest sends them
        /// with their length.
        /// </summary>
        public override void SendResponseFromMemory(byte[] data, int length)
        {
            this.output.Write(data, 0, length);
        }

        public override void SendResponseFromMemory(IntPtr data, int length)
        {
            byte[] bytes = new byte[length];
            System.Runtime.InteropServices.Marshal.Copy(data, bytes, 0, length);
            this.output.Write(bytes, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (length < 0)
                    length = file.Length - offset;
                byte[] bytes = new byte[length];
                file.Seek(offset, SeekOrigin.Begin);
                int read = file.Read(bytes, 0, bytes.Length);
                this.output.Write(bytes, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        public override void FlushResponse(bool finalFlush)
        {
        }

        public override void EndOfRequest()
        {
            this.context.Response.ContentLength64 = this.output.Length;
            this.output.WriteTo(this.context.Response.OutputStream);
            this.context.Response.Close();
        }
    }
}
