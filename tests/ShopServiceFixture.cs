/*
 * Locates the built shop service executable relative to the test output folder and reads the
 * owner's name, password, Key, IV, Version and Domain from its .config appSettings. It encrypts
 * the password with Cryptographer so tests hold it in the form the program stores. It then takes a
 * free loopback port, launches the service under mono with that port and a per-port data folder,
 * and collects the process output in a locked log. The constructor blocks until the WSDL answers.
 * CreateShopInfo turns the values into a ShopInfo, and Dispose kills the process and deletes the
 * data folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Lanvoza.Assistant.Common;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// Starts the shop service stand-in (stubs/ShopService) on a free local port with a fresh data
    /// folder copied from its seed, and kills it in Dispose. Use it as an xunit class or collection
    /// fixture. The owner's credentials come from the stand-in's settings file.
    /// </summary>
    public sealed class ShopServiceFixture : IDisposable
    {
        /// <summary>
        /// Set once by the constructor, then read by WaitUntilReady to detect an early exit and by
        /// Dispose to stop it.
        /// </summary>
        private readonly Process process;
        /// <summary>
        /// Written by the two output callbacks, which run on other threads, and read by Log(), so
        /// every access locks on this builder.
        /// </summary>
        private readonly StringBuilder log = new StringBuilder();

        /// <summary>
        /// Both the port the service listens on and part of the data folder's name.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>http://127.0.0.1:port/api.asmx</summary>
        public string Url { get; private set; }

        public string AdminName { get; private set; }

        public string PlainPassword { get; private set; }

        public string Key { get; private set; }

        public string IV { get; private set; }

        /// <summary>PlainPassword encrypted with Key and IV, as the program stores and sends it.</summary>
        public string EncryptedPassword { get; private set; }

        /// <summary>The "domain;version" GetSettings answers, split.</summary>
        public string DomainName { get; private set; }

        public string Version { get; private set; }

        /// <summary>The stand-in's working data folder (shop.xml and Storage/).</summary>
        public string DataFolder { get; private set; }

        public ShopServiceFixture()
        {
            // The test assembly's folder (ApplicationBase may lack its final '/' under the test host).
            DirectoryInfo output = new FileInfo(new Uri(typeof(ShopServiceFixture).Assembly.CodeBase).LocalPath).Directory;
            // FindService throws if the executable is absent, so construction fails before any
            // process or folder exists.
            string exe = FindService(output);
            // The settings file sits next to the executable as ShopService.exe.config, and Setting
            // throws for any key it lacks.
            XDocument config = XDocument.Load(exe + ".config");
            this.AdminName = Setting(config, "AdminName");
            this.PlainPassword = Setting(config, "Password");
            this.Key = Setting(config, "Key");
            this.IV = Setting(config, "IV");
            this.Version = Setting(config, "Version");
            // Encrypting with the service's own Key and IV yields the value that passes its
            // credential check, while PlainPassword is kept so tests can send it and expect
            // refusal.
            using (Cryptographer crypto = new Cryptographer(false, true, this.Key, this.IV))
            {
                this.EncryptedPassword = crypto.Encrypt(this.PlainPassword);
            }

            // Binding to port 0 lets the OS pick a free port, and the listener is stopped at once
            // so the service can bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            this.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            this.Url = "http://127.0.0.1:" + this.Port + "/api.asmx";
            this.DomainName = Setting(config, "Domain");
            if (string.IsNullOrEmpty(this.DomainName))
                this.DomainName = "127.0.0.1:" + this.Port;

            // The folder name carries the port, and any existing folder of that name is removed so
            // the service starts on an empty folder.
            this.DataFolder = Path.Combine(output.FullName, "shopservice-" + this.Port);
            if (Directory.Exists(this.DataFolder))
                Directory.Delete(this.DataFolder, true);

            // The arguments are the quoted executable path, the port and the quoted data folder,
            // with the executable run through mono.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + this.Port + " \"" + this.DataFolder + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            this.process = Process.Start(start);
            // Lines are delivered only after BeginOutputReadLine and BeginErrorReadLine, so
            // attaching the handlers here loses no output.
            this.process.OutputDataReceived += (s, e) => { lock (this.log) this.log.AppendLine(e.Data); };
            this.process.ErrorDataReceived += (s, e) => { lock (this.log) this.log.AppendLine(e.Data); };
            this.process.BeginOutputReadLine();
            this.process.BeginErrorReadLine();
            // On failure WaitUntilReady disposes before throwing, so a constructor that throws
            // leaves no running process behind.
            this.WaitUntilReady();
        }

        /// <summary>A shop as the create-shop dialog saves it for this service.</summary>
        public ShopInfo CreateShopInfo(string shopName)
        {
            // The password is the encrypted form, so a shop built here passes TestConnection.
            ShopInfo shop = new ShopInfo();
            shop.ShopName = shopName;
            shop.ServiceUrl = this.Url;
            shop.AdminName = this.AdminName;
            shop.Password = this.EncryptedPassword;
            shop.Key = this.Key;
            shop.IV = this.IV;
            shop.DomainName = this.DomainName;
            shop.ShopVersion = this.Version;
            shop.Enabled = true;
            return shop;
        }

        public void Dispose()
        {
            try
            {
                // Kill can throw InvalidOperationException if the process exits between this check
                // and the call, and that case is caught and ignored. WaitForExit is capped at 10
                // seconds.
                if (!this.process.HasExited)
                {
                    this.process.Kill();
                    this.process.WaitForExit(10000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            this.process.Dispose();
            // Dispose can run from WaitUntilReady before the constructor throws, and the existence
            // check keeps the delete from throwing when the folder was never created.
            if (Directory.Exists(this.DataFolder))
                Directory.Delete(this.DataFolder, true);
        }

        // The first request starts ASP.NET inside the stand-in, which takes a few seconds.
        private void WaitUntilReady()
        {
            // The loop polls every 250 ms against a 90-second deadline, which allows roughly 360
            // attempts.
            DateTime deadline = DateTime.Now.AddSeconds(90);
            while (true)
            {
                // Checked before each request, so a crashed service fails fast with its captured
                // output instead of waiting out the deadline.
                if (this.process.HasExited)
                {
                    this.Dispose();
                    throw new InvalidOperationException("The shop service stand-in exited:\n" + this.Log());
                }
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        // Setting the proxy to null sends the loopback request directly rather
                        // than through any configured proxy.
                        client.Proxy = null;
                        // Any successful WSDL fetch counts as ready.
                        client.DownloadString(this.Url + "?wsdl");
                        return;
                    }
                }
                catch (WebException)
                {
                    // Only WebException is retried, and any other exception propagates at once.
                    if (DateTime.Now > deadline)
                    {
                        this.Dispose();
                        throw new TimeoutException("The shop service stand-in did not answer:\n" + this.Log());
                    }
                    Thread.Sleep(250);
                }
            }
        }

        private string Log()
        {
            lock (this.log)
                return this.log.ToString();
        }

        private static string Setting(XDocument config, string key)
        {
            // The first add element whose key matches wins.
            foreach (XElement add in config.Root.Element("appSettings").Elements("add"))
            {
                if ((string)add.Attribute("key") == key)
                    return (string)add.Attribute("value");
            }
            throw new InvalidOperationException("Setting " + key + " missing from the shop service's settings file");
        }

        // tests/bin/<Configuration>/net48/ -> stubs/ShopService/bin/<Configuration>/net48/ShopService.exe
        private static string FindService(DirectoryInfo output)
        {
            // The executable is found by mirroring the framework and configuration folder names.
            // For example, from tests/bin/Debug/net48 the framework is "net48", the configuration
            // is "Debug", and four parents up is the folder that holds both tests and stubs.
            string framework = output.Name;
            string configuration = output.Parent.Name;
            string root = output.Parent.Parent.Parent.Parent.FullName;
            string exe = Path.Combine(root, "stubs", "ShopService", "bin", configuration, framework, "ShopService.exe");
            if (!File.Exists(exe))
                throw new FileNotFoundException("The shop service stand-in is not built", exe);
            return exe;
        }
    }
}
