/*
 * Hosts the editor page in a Chromium browser inside this WPF window and maps the title-bar
 * buttons to the standard window commands. The page loads from a custom scheme whose requests go
 * to a handler factory built from the presentation passed in.
 */
using System;
using System.Windows;
using CefSharp;
using CefSharp.WinForms;

namespace ValsaTia
{
    public partial class MainWindow : Window
    {
        private const string SCHEME_NAME = "vbaide";
        private const string INDEX_URL = "vbaide://ide/index.html";

        internal MainWindow(IDEPresentation presentation)
        {
            InitializeComponent();
            // Cef can be initialized only once per process, so only the first window registers the
            // scheme; later windows reuse the factory bound to the first window's presentation.
            if (!Cef.IsInitialized)
            {
                CefSettings settings = new CefSettings();
                settings.RegisterScheme(new CefCustomScheme { SchemeName = SCHEME_NAME, SchemeHandlerFactory = new IDESchemeHandlerFactory(presentation) });
                Cef.Initialize(settings);
            }
            Browser = new ChromiumWebBrowser(INDEX_URL);
            Browser.Size = new System.Drawing.Size(998, 668);
            Browser.KeyboardHandler = new IDEKeyBoardEventHandler();
            Browser.Controls.Add(new StatusbarPanelImpl { MainWindow = this });
            m_BrowserHost.CefBrowser = Browser;
            m_BrowserHost.Child = Browser;
        }

        public ChromiumWebBrowser Browser { get; private set; }

        /// <summary>The LCID the office app runs in; the page's locale table is chosen from it.</summary>
        public long Culture { get; set; }

        private void Minimize_Click(object sender, RoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        private void Maximize_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the window: a maximized window is restored, and a window in any other state
            // is maximized.
            if (WindowState == WindowState.Maximized)
                SystemCommands.RestoreWindow(this);
            else
                SystemCommands.MaximizeWindow(this);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }
    }
}
