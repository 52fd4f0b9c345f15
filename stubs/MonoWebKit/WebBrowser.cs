/*
 * Stand-in for a browser engine behind Mono's System.Windows.Forms.WebBrowser. Debian has no
 * libgluezilla, so Mono's WebBrowser has no engine and its Document stays null. Mono.WebBrowser's
 * Manager loads this one when MONO_BROWSER_ENGINE=webkit is set: the assembly "mono-webkit" beside
 * the program (Assembly.LoadWithPartialName) and its class Mono.WebKit.WebBrowser (public
 * parameterless constructor). It renders nothing and runs no script: it reads the local page it is
 * sent to, raises LoadFinished on the control's thread (so WebBrowser.Document appears and
 * DocumentCompleted fires), again on a reload with the page as it stands, and answers
 * IDocument.InvokeScript, which Mono calls as eval ('Name(args)');, for the description editor
 * page's two functions only: SetContents(html) keeps the HTML it is given; GetContents() returns
 * what the page's editable area (the contenteditable element) holds: its content in the page, or
 * what SetContents kept.
 * Members nothing calls throw NotSupportedException.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser, INavigation
    {
        private Control host;
        private Document document;
        private string loaded;

        public bool Load(IntPtr handle, int width, int height)
        {
            this.host = Control.FromHandle(handle);
            return true;
        }

        // Nothing is drawn, so there is nothing to size, show, hide, focus, redraw or free.
        public void Shutdown()
        {
        }

        /// <summary>
        /// Mono's WebBrowser.Refresh (run when a modal window disables the form) drops its document
        /// and calls this: the page comes back as loaded, keeping what its editable area holds.
        /// </summary>
        public void Reload()
        {
            this.Finish();
        }

        public void Reload(ReloadOption option)
        {
            this.Finish();
        }

        public void FocusOut()
        {
        }

        public void Activate()
        {
        }

        public void Deactivate()
        {
        }

        public void Resize(int width, int height)
        {
        }

        public IDocument Document
        {
            get { return this.document; }
        }

        public INavigation Navigation
        {
            get { return this; }
        }

        /// <summary>Loads a local page, given as a path or a file URL, as a browser does: later.</summary>
        public void Go(string url)
        {
            string path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            this.document = new Document(File.ReadAllText(path));
            this.loaded = new Uri(Path.GetFullPath(path)).AbsoluteUri;
            this.Finish();
        }

        /// <summary>Raises LoadFinished for the loaded page later, on the control's thread.</summary>
        private void Finish()
        {
            string uri = this.loaded;
            this.host.BeginInvoke(new MethodInvoker(delegate
            {
                if (this.LoadFinished != null)
                {
                    this.LoadFinished(this, new LoadFinishedEventArgs(uri));
                }
            }));
        }

        // Mono's WebBrowser subscribes to these; of them, only LoadFinished is ever raised.
        public event NodeEventHandler MouseClick;
        public event EventHandler Focus;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event AlertEventHandler Alert;
        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event ProgressChangedEventHandler ProgressChanged;
        public event LoadFinishedEventHandler LoadFinished;
        public event StatusChangedEventHandler StatusChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event ContextMenuEventHandler ContextMenuShown;

        public bool Initialized { get { throw new NotSupportedException(); } }
        public IWindow Window { get { throw new NotSupportedException(); } }
        public bool Offline { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public void FocusIn(FocusOption focus) { throw new NotSupportedException(); }
        public void Render(byte[] data) { throw new NotSupportedException(); }
        public void Render(string html) { throw new NotSupportedException(); }
        public void Render(string html, string uri, string contentType) { throw new NotSupportedException(); }
        public void ExecuteScript(string script) { throw new NotSupportedException(); }
        public event NodeEventHandler KeyDown { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler KeyPress { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler KeyUp { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseDoubleClick { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseDown { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseEnter { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseLeave { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseMove { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NodeEventHandler MouseUp { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
        public event NavigationRequestedEventHandler NavigationRequested { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }

        public bool Back() { throw new NotSupportedException(); }
        public bool Forward() { throw new NotSupportedException(); }
        public void Home() { throw new NotSupportedException(); }
        public void Stop() { throw new NotSupportedException(); }
        public void Go(int index) { throw new NotSupportedException(); }
        public void Go(int index, bool relative) { throw new NotSupportedException(); }
        public void Go(string url, LoadFlags flags) { throw new NotSupportedException(); }
        public bool CanGoBack { get { throw new NotSupportedException(); } }
        public bool CanGoForward { get { throw new NotSupportedException(); } }
        public int HistoryCount { get { throw new NotSupportedException(); } }
    }
}
