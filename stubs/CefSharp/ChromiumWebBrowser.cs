/*
 * Stand-in for CefSharp.WinForms' ChromiumWebBrowser (the embedded Chromium browser). It renders nothing and runs
 * no script: once its window exists it loads its address through the scheme handler factory registered with Cef,
 * asks the same factory for the files the page links, and raises FrameLoadEnd; it holds the objects bound for the
 * page's script and hands its key presses to the keyboard handler. Scripts sent to the page are written to the trace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly Dictionary<string, object> m_BoundObjects = new Dictionary<string, object>();
        private readonly BrowserImpl m_Browser;

        public ChromiumWebBrowser(string address)
        {
            Address = address;
            m_Browser = new BrowserImpl();
        }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public string Address { get; private set; }
        public bool IsLoading { get; private set; }
        public IKeyboardHandler KeyboardHandler { get; set; }

        public IBrowser GetBrowser()
        {
            return m_Browser;
        }

        public void RegisterAsyncJsObject(string name, object objectToBind)
        {
            m_BoundObjects.Add(name, objectToBind);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            IsLoading = true;
            BeginInvoke(new Action(LoadAddress));
        }

        private void LoadAddress()
        {
            var uri = new Uri(Address);
            string page = Request(uri);
            if (page != null)
            {
                // Only links whose value starts with "/" are requested, and their content is
                // discarded.
                foreach (Match link in Regex.Matches(page, "(?:src|href)=\"(/[^\"]*)\""))
                    Request(new Uri(uri, link.Groups[1].Value));
            }
            IsLoading = false;
            // Here the event is raised on the control's UI thread, through BeginInvoke; CefSharp
            // raises FrameLoadEnd on a CEF thread, so handlers there must invoke back before
            // touching controls.
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(m_Browser.MainFrame));
        }

        private string Request(Uri uri)
        {
            ISchemeHandlerFactory factory = Cef.FindSchemeHandlerFactory(uri);
            IResourceHandler handler = factory?.Create(m_Browser, m_Browser.MainFrame, uri.Scheme, new RequestImpl(uri.AbsoluteUri));
            if (handler == null)
            {
                Trace.WriteLine("not found: " + uri, "CefSharp");
                return null;
            }
            using (var reader = new StreamReader(handler.Stream))
                return reader.ReadToEnd();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (KeyboardHandler == null)
                return;
            var modifiers = (e.Shift ? CefEventFlags.ShiftDown : 0) | (e.Control ? CefEventFlags.ControlDown : 0) | (e.Alt ? CefEventFlags.AltDown : 0);
            bool isShortcut = false;
            // Only key-down events reach the handler, with a native key code of 0; CefSharp also
            // passes key-up and character events, with the native code from the operating system.
            e.Handled = KeyboardHandler.OnPreKeyEvent(this, m_Browser, KeyType.RawKeyDown, (int)e.KeyCode, 0, modifiers, e.Alt, ref isShortcut)
                || KeyboardHandler.OnKeyEvent(this, m_Browser, KeyType.RawKeyDown, (int)e.KeyCode, 0, modifiers, e.Alt);
        }

        private class RequestImpl : IRequest
        {
            public RequestImpl(string url)
            {
                Url = url;
            }

            public string Url { get; private set; }
        }

        private class FrameImpl : IFrame
        {
            public bool IsMain
            {
                get { return true; }
            }

            public void ExecuteJavaScriptAsync(string code, string scriptUrl)
            {
                Trace.WriteLine(code, scriptUrl);
            }
        }

        private class BrowserImpl : IBrowser, IBrowserHost
        {
            private readonly FrameImpl m_MainFrame = new FrameImpl();

            public IFrame MainFrame
            {
                get { return m_MainFrame; }
            }

            public IBrowserHost GetHost()
            {
                return this;
            }

            public void ShowDevTools()
            {
                Trace.WriteLine("developer tools are not part of this browser", "CefSharp");
            }
        }
    }
}
