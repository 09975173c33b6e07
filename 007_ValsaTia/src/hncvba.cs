/*
 * Bridges a Chromium-hosted IDE page and the host application's adapter. IDEPresentation registers
 * itself as the page's "external" script object, so page script calls ReceiveMessage with a JSON
 * Message. The message id decides whether the adapter call runs on the window's dispatcher or on a
 * thread-pool task, and any non-null result is written into the same Message and sent back through
 * window.VBAIDE.sendMessage. m_InitializeDatas, built by initializeIDE, is resent whenever the
 * page finishes loading or the window becomes visible. IDESchemeHandlerFactory serves the page's
 * files from embedded resources by URL path, and IDEKeyBoardEventHandler opens developer tools on
 * F12.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.Script.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Shell;
using System.Windows.Forms.Integration;
using System.IO;

using System.Windows.Threading;
using System.Windows.Controls;
using CefSharp;
using CefSharp.WinForms;
using ValsaTia.Models.Js;
using ValsaTia.Util;
using System.Windows.Interop;
using Message = ValsaTia.Models.Js.Message;

namespace ValsaTia
{
    class IDEPresentation
    {
        /// <summary>
        /// Message ids shared with page script; both sides compare only the id, so these numbers
        /// must match the page's. Some ids go both ways: VM_IDE_CLOSE is sent to the page by
        /// CloseIDE and is also handled when it arrives from the page.
        /// </summary>
        private const int VM_INIT = 10;
        private const int VM_IDE_CLOSE = 11;
        private const int VM_MOVE_APP = 12;
        private const int VM_INSERT_MODULE = 13;
        private const int VM_RUN_MACRO = 14;
        private const int VM_GET_MACROS = 15;
        private const int VM_CHECK_PASSWORD = 16;
        private const int VM_HAS_PROJECT_PASSWORD = 17;
        private const int VM_CHECK_PROCEDURE_NAME = 18;
        private const int VM_UPDATE_MODULE = 19;
        private const int VM_ACTIVATEITEM = 20;
        private const int VM_CHANGE_CONTENTS = 21;
        private const int VM_SHOW_HIGHLIGHTITEM = 22;
        private const int VM_SET_PROJECT_PROCEDURE = 23;
        private const int VM_SET_LIBRARIES = 100;
        private const int VM_GET_LIBRARY = 101;
        private const int VM_GET_COPYRIGHT = 102;
        private const int VM_GET_MODULE_CONTENT = 103;
        private const int VM_GET_CLIPBOARD_CONTENT = 104;
        private const int VM_GET_PROPERTY = 105;
        private const int VM_HELP = 106;
        private const int VM_GET_EVENTS = 107;
        private const int VM_GET_MODULE_LIST = 108;
        private const int VM_SHOW_MESSAGEBOX = 109;
        private const int VM_CHANGE_EXPLORER_FOCUS_NODE = 110;
        /// <summary>
        /// Script-side name this object is registered under in the Window setter.
        /// </summary>
        private const string JSOBJECT_NAME = "external";

        private MainWindow m_MainWindow = null;
        private ChromiumWebBrowser m_Browser = null;
        private IIDEAdapter m_Adapter = null;
        /// <summary>
        /// Cached VM_INIT message text; initializeIDE rebuilds it, and the load and visibility
        /// handlers resend it unchanged.
        /// </summary>
        private String m_InitializeDatas = null;
        /// <summary>
        /// Set while an UpdateWindow refresh is queued, so further calls don't queue another;
        /// ShowIDE clears it.
        /// </summary>
        private bool m_IsUpdatingState;
        /// <summary>
        /// Maps a URL path to resource text; IDESchemeHandlerFactory fills it and reads it in
        /// Create.
        /// </summary>
        private IDictionary<String, String> m_ResourceDictionary;
        /// <summary>
        /// Localized base window title taken from the locale file; ChangeTitle appends the project
        /// name to it.
        /// </summary>
        private String m_TitleName;

        /// <summary>
        /// With a null adapter, neither the adapter nor the resource dictionary is set.
        /// </summary>
        public IDEPresentation(IIDEAdapter adapter)
        {
            if (adapter != null)
            {
                m_ResourceDictionary = new Dictionary<String, string>();
                m_Adapter = adapter;
            }
        }

        public MainWindow Window
        {
            get { return m_MainWindow; }
            set
            {
                // Must be assigned before the window is shown, because it exposes this object to
                // page script and hooks the handlers that send initialization data. If the
                // window's Browser is null, none of these hooks are attached.
                m_MainWindow = value;
                m_Browser = m_MainWindow.Browser;
                if (null != m_Browser)
                {
                    m_Browser.RegisterAsyncJsObject(JSOBJECT_NAME, this);
                    m_Browser.FrameLoadEnd += Browser_FrameLoadEnd;
                    m_MainWindow.Closing += MainWindow_Closing;
                    m_MainWindow.IsVisibleChanged += MainWindow_IsVisibleChanged;
                }
            }
        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close button never closes the window; while the window is visible, the request
            // is passed to the page as VM_IDE_CLOSE instead.
            e.Cancel = true;
            if (m_MainWindow.IsVisible)
                CloseIDE();
        }

        public void ShowIDE()
        {
            m_IsUpdatingState = false;
            if (null != m_MainWindow && !m_MainWindow.IsVisible)
            {
                // Builds the full init data only if the window has never loaded, and appinfo only
                // otherwise. It runs before Show so that MainWindow_IsVisibleChanged, fired by
                // Show, has fresh data to send.
                initializeIDE(!m_MainWindow.IsLoaded);
                m_MainWindow.Show();
            }
            m_MainWindow.Activate();
        }

        public void HideIDE()
        {
            if (null != m_MainWindow && m_MainWindow.IsVisible)
                m_MainWindow.Hide();
        }

        public IDictionary<String, String> ResourceDictionary
        {
            get { return m_ResourceDictionary; }
        }

        /// <summary>
        /// msg is pasted unescaped as the argument of window.VBAIDE.sendMessage, so it must be a
        /// valid script expression such as a JSON object. It runs asynchronously in the main frame.
        /// </summary>
        public void SendMessage(String msg)
        {
            if (null != m_Browser)
                m_Browser.GetBrowser().MainFrame.ExecuteJavaScriptAsync(
                    string.Format("window.VBAIDE.sendMessage({0})", msg), "about:blank");
        }

        public void SendMessage(int msgID, String sendData)
        {
            if (null != m_Browser)
            {
                // sendData must already be a JSON value, and null or empty becomes null. Example:
                // id 19 with the quoted text "P:M" gives { "id" : 19, "datas": "P:M" }.
                String strData = string.IsNullOrEmpty(sendData) ? "null" : sendData;
                String strMessage = string.Format("{{ \"id\" : {0}, \"datas\": {1} }}", msgID, strData);
                SendMessage(strMessage);
            }
        }

        /// <summary>
        /// Runs adapter calls that touch the window, the clipboard or the host UI on the window's
        /// dispatcher, at ApplicationIdle priority.
        /// </summary>
        private void MainThreadProc(Message msg)
        {

            if (msg.id == VM_IDE_CLOSE) {
                // For a close, the calling thread sleeps 150 ms before the work is queued.
                Thread.Sleep(150);
            }
            m_MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                Object datas = null;
                switch (msg.id)
                {
                    case VM_IDE_CLOSE:
                        m_Adapter.OnClose();
                        break;
                    case VM_MOVE_APP:
                        m_Adapter.OnShowApp();
                        break;
                    case VM_SHOW_MESSAGEBOX:
                        // args[1] is the numeric style as text; a non-numeric value makes
                        // Convert.ToInt32 throw.
                        m_Adapter.MessageBox(m_MainWindow.Title, msg.args[0], Convert.ToInt32(msg.args[1]));
                        break;
                    case VM_RUN_MACRO:
                        m_Adapter.RunMacro(msg.args[0], msg.args[1], msg.args[2]);
                        break;
                    case VM_INSERT_MODULE:
                        // args[0] is the project name and args[1] a number. When the returned
                        // module name is non-empty, that module is highlighted as
                        // "project:module:0".
                        String newModuleName = (string)m_Adapter.AddModule(msg.args[0], Convert.ToInt32(msg.args[1]));
                        if (!string.IsNullOrEmpty(newModuleName))
                            ShowHighlightInfo(string.Format("{0}:{1}:0", msg.args[0], newModuleName));
                        break;
                    case VM_CHANGE_CONTENTS:
                        m_Adapter.ChangedContents(msg.args[0], msg.args[1], msg.args[2]);
                        // After the adapter takes the new text, the module's procedure list is
                        // read again and pushed back to the page as VM_SET_PROJECT_PROCEDURE.
                        UpdateModuleProcedures(msg.args[0], msg.args[1], m_Adapter.GetModuleFunctionList(msg.args[0], msg.args[1]));
                        break;
                    case VM_GET_MACROS:
                        datas = m_Adapter.GetMacroList();
                        break;
                    case VM_GET_PROPERTY:
                        datas = m_Adapter.GetProperty(msg.args[0], msg.args[1]);
                        break;
                    case VM_GET_CLIPBOARD_CONTENT:
                        // Kept on the dispatcher because WPF's Clipboard needs an STA thread.
                        datas = System.Windows.Clipboard.GetText();  
                        break;
                    case VM_HELP:
                        m_Adapter.OnHelp();
                        break;
                    case VM_GET_MODULE_CONTENT:
                        datas = m_Adapter.GetSourceCode(msg.args[0], msg.args[1]);
                        break;
                    case VM_CHECK_PASSWORD:
                    case VM_HAS_PROJECT_PASSWORD:
                    case VM_CHECK_PROCEDURE_NAME:
                    case VM_UPDATE_MODULE:
                    case VM_ACTIVATEITEM:
                    case VM_GET_EVENTS:
                    case VM_GET_MODULE_LIST:
                    default:
                        break;
                }
                // Only requests that produce data get a reply. The original message is echoed back
                // with datas filled in, so the reply carries the same id, args and pos as the
                // request.
                if (datas != null)
                {
                    msg.datas = datas;
                    SendMessage(JsonConverter.String(msg));
                }
            }));
        }

        /// <summary>
        /// Runs adapter queries that don't need the window thread on a thread-pool task, and
        /// replies under the same echo rule as MainThreadProc. Ids with no case here do nothing and
        /// send nothing back.
        /// </summary>
        private void BackgroundThreadProc(Message msg)
        {
            Task.Factory.StartNew(new Action(() =>
            {
                Object datas = null;
                switch (msg.id)
                {
                    case VM_CHECK_PASSWORD:
                        datas = m_Adapter.CheckPassword(msg.args[0], msg.args[1]);
                        break;
                    case VM_HAS_PROJECT_PASSWORD:
                        datas = m_Adapter.HasPassword(msg.args[0]);
                        break;
                    case VM_CHECK_PROCEDURE_NAME:
                        datas = m_Adapter.IsValidIdentifier(msg.args[0]);
                        break;
                    case VM_CHANGE_EXPLORER_FOCUS_NODE:
                        // ChangeTitle queues the title at normal priority, so it is applied before
                        // the project switch, which is queued at ApplicationIdle.
                        ChangeTitle((String)m_Adapter.GetProjectTitle(msg.args[0]));
                        m_MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                        {
                            m_Adapter.ChangeActiveProject(msg.args[0]);
                        }));
                        break;
                    case VM_GET_COPYRIGHT:
                        datas = m_Adapter.GetCopyright();
                        break;
                    default:
                        break;
                }
                if (datas != null)
                {
                    msg.datas = datas;
                    SendMessage(JsonConverter.String(msg));
                }
            }));
        }

        /// <summary>
        /// Entry point for page script. It deserializes msg into a Message and routes it by id; any
        /// id not listed for the dispatcher, unknown ones included, goes to BackgroundThreadProc.
        /// It does nothing until a browser is attached.
        /// </summary>
        public void ReceiveMessage(String msg)
        {
            if (null != m_Browser)
            {
                Message message = JsonConverter.Object<Message>(msg);
                switch (message.id)
                {
                    case VM_IDE_CLOSE:
                    case VM_MOVE_APP:
                    case VM_INSERT_MODULE:
                    case VM_RUN_MACRO:
                    case VM_GET_MACROS:
                    case VM_CHANGE_CONTENTS:
                    case VM_GET_MODULE_CONTENT:
                    case VM_GET_CLIPBOARD_CONTENT:
                    case VM_GET_PROPERTY:
                    case VM_HELP:
                    case VM_SHOW_MESSAGEBOX:
                        MainThreadProc(message);
                        break;
                    case VM_CHECK_PASSWORD:
                    case VM_HAS_PROJECT_PASSWORD:
                    case VM_CHECK_PROCEDURE_NAME:
                    case VM_UPDATE_MODULE:
                    case VM_ACTIVATEITEM:
                    case VM_GET_EVENTS:
                    case VM_GET_MODULE_LIST:
                    case VM_CHANGE_EXPLORER_FOCUS_NODE:
                    default:
                        BackgroundThreadProc(message);
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the host's locale id to the name of a locale resource; any id not listed falls back
        /// to "ko". Example: 1033 gives "en", so the "en" resource is loaded and sent under the key
        /// "locale/en".
        /// </summary>
        private String lcidToString(long lcid)
        {
            switch (lcid)
            {
                case 1041:
                    return "jp";
                case 2052:
                    return "zh_cn";
                case 1028:
                    return "zh_tw";
                case 1033:
                    return "en";
                case 1049:
                    return "ru";
                case 1066:
                    return "vi";
                default:
                    return "ko";
            }
        }

        public void initializeIDE(bool bFull = true)
        {
            // appinfo is serialized afresh on every call, so both modes carry the current project
            // state.
            String appInfo = JsonConverter.String(m_Adapter.GetAppInfo());
            if (bFull)
            {
                String setting = GetUTF8String("setting");
                String shortcuts = GetUTF8String("shortcuts");
                String toolbar = GetUTF8String("toolbar");
                String menus = GetUTF8String("menu");
                String resource = GetUTF8String("res");
                String common = GetUTF8String("common");

                long lcid = m_Adapter.GetLcid();
                String lang = lcidToString(lcid);
                String locale = GetUTF8String(lang);
                Dictionary<String, Object> localeJSON = JsonConverter.Dictionary(locale);
                // The locale JSON must hold ID_VBAIDE with a text entry; otherwise the lookup or
                // the cast throws and no init data is built. That text becomes the base title.
                Dictionary<String, Object> idePlugin = (Dictionary<String, Object>)localeJSON["ID_VBAIDE"];
                m_TitleName = (String)idePlugin["text"];
                m_MainWindow.Title = m_TitleName;
                m_MainWindow.Culture = lcid;
                String config = string.Format("{{ \"theme\" : {0}, \"menus\": {{ \"window\" : {1} }}, \"toolbar\" : {2}, \"setting\" : {3} }}", common, menus, toolbar, setting);
                String resJson = string.Format("{{ \"images\" : {0}, \"shortcuts\" : {1} }}", resource, shortcuts);
                m_InitializeDatas = string.Format("{{ \"id\" : {0}, \"datas\" : {{ \"config\" : {1}, \"resource\" : {2}, \"appinfo\" : {3}, \"locale/{4}\" : {5} }} }}",
                    VM_INIT, config, resJson, appInfo, lang, locale);
            }
            else
                m_InitializeDatas = string.Format("{{ \"id\" : {0}, \"datas\" : {{ \"appinfo\" : {1} }} }}", VM_INIT, appInfo);
        }

        /// <summary>
        /// Reads an embedded resource by name. A string resource is returned as is; anything else
        /// is cast to byte[] and decoded as UTF-8, so a missing name, which gives null, makes the
        /// decode throw.
        /// </summary>
        public String GetUTF8String(String fileName)
        {
            Object utf8Object = Properties.Resources.ResourceManager.GetObject(fileName);
            String utf8String = null;
            if (utf8Object is String)
                utf8String = (String)utf8Object;
            else
                utf8String = System.Text.Encoding.UTF8.GetString((byte[])utf8Object);

            return utf8String;
        }

        public void UpdateWindow()
        {
            // Coalesces refresh requests: the first call queues a rebuild of the appinfo-only init
            // data at SystemIdle priority and resends it, and calls made before that runs are
            // ignored.
            if (null != m_Browser && !m_IsUpdatingState)
            {
                m_IsUpdatingState = true;
                m_MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
                {
                    initializeIDE(false);
                    SendMessage(m_InitializeDatas);
                    m_IsUpdatingState = false;
                }));
            }
        }

        public void UpdateContents(String projectName, String moduleName)
        {
            // The payload is the quoted string "project:module", so the page receives a JSON
            // string value.
            if (null != m_Browser)
                SendMessage(VM_UPDATE_MODULE, String.Format("\"{0}:{1}\"", projectName, moduleName));
        }

        public void UpdateReferenceObjects(String infos)
        {
            if (null != m_Browser)
                SendMessage(VM_SET_LIBRARIES, infos);
        }

        public void UpdateModuleProcedures(String projectName, String moduleName, Object procedures)
        {
            if (null != m_Browser)
            {
                // The payload uses unquoted keys, which works because SendMessage runs it as
                // script rather than parsing it as JSON. Example: P and M give { id:"P:M",
                // funcs:[...] }.
                String procStr = JsonConverter.String(procedures);
                SendMessage(VM_SET_PROJECT_PROCEDURE, string.Format("{{ id:\"{0}:{1}\", funcs:{2} }}", projectName, moduleName, procStr));
            }
        }

        public void UpdateSelectedItem(String projectName, String moduleName)
        {
            if (null != m_Browser)
                SendMessage(VM_ACTIVATEITEM, String.Format("\"{0}:{1}\"", projectName, moduleName));
        }

        public void ShowHighlightInfo(String highlightInfo)
        {
            if (null != m_Browser)
            {
                // Queued at SystemIdle; the window is activated before the page is told which item
                // to highlight, and highlightInfo is sent as a quoted string.
                m_MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
                {
                    m_MainWindow.Activate();
                    SendMessage(VM_SHOW_HIGHLIGHTITEM, String.Format("\"{0}\"", highlightInfo));
                }));
            }
        }

        public void CloseIDE()
        {
            // Asks the page to close rather than closing the window directly.
            if (null != m_Browser)
                SendMessage(VM_IDE_CLOSE, String.Empty);
        }

        public void Focus()
        {
            if (null != m_Browser)
            {
                m_MainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_Browser.Focus();
                }));
            }
        }

        private void ChangeTitle(string projectName)
        {
            // A null or empty project name restores the base title; otherwise "Title - P". The
            // change is marshalled to the dispatcher because BackgroundThreadProc calls this from
            // a pool thread.
            String appTitle = (projectName == null || projectName == string.Empty) ? m_TitleName : string.Format("{0} - {1}", m_TitleName, projectName);
            m_MainWindow.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_MainWindow.Title = appTitle;
            }));
        }

        private void Browser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // Only the main frame's load counts, and only while the window is visible; a hidden
            // window gets its data from MainWindow_IsVisibleChanged when it is shown.
            if (e.Frame.IsMain && m_MainWindow.IsVisible)
            {
                SendMessage(m_InitializeDatas);
                Focus();
                m_MainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_Adapter.ShowHide(m_MainWindow.IsVisible);
                }));
            }
        }

        private void MainWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Ready means the window has loaded and the page has finished loading; while the page
            // is still loading, Browser_FrameLoadEnd sends the init data instead.
            bool isLoaded = m_MainWindow.IsLoaded && !m_Browser.IsLoading;
            if (m_MainWindow.IsVisible)
            {
                if (isLoaded)
                {
                    SendMessage(m_InitializeDatas);
                    Focus();
                }
            }
            // Showing and hiding are both reported to the adapter, after a 150 ms pause on the UI
            // thread.
            if (isLoaded)
            {
                Thread.Sleep(150);
                m_Adapter.ShowHide(m_MainWindow.IsVisible);
            }
        }
    }

    /// <summary>
    /// F12 opens Chromium developer tools and is reported as handled; every other key passes
    /// through. OnKeyEvent checks only the key code, not the event type.
    /// </summary>
    class IDEKeyBoardEventHandler : IKeyboardHandler
    {
        public IDEKeyBoardEventHandler()
        {
        }

        public bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            bool isShow = windowsKeyCode == (int)Keys.F12;
            if (isShow)
            {
                browserControl.GetBrowser().GetHost().ShowDevTools();
            }
            return isShow;
        }

        public bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            // Never claims a key before the page sees it.
            return false;
        }
    }

    /// <summary>
    /// Serves the IDE page and its scripts from embedded resources, looked up by URL path.
    /// </summary>
    class IDESchemeHandlerFactory : ISchemeHandlerFactory
    {
        private IDEPresentation m_IdePresentation = null;

        public IDESchemeHandlerFactory(IDEPresentation idePresentation)
        {
            m_IdePresentation = idePresentation;
            // Adds to the presentation's shared dictionary; Add throws on a duplicate path, so
            // only one factory can be built per presentation.
            var resources = m_IdePresentation.ResourceDictionary;
            resources.Add("/index.html", Properties.Resources.index);
            resources.Add("/static/js/manifest-1.0.0.js", Properties.Resources.manifest_1_0_0);
            resources.Add("/static/css/app-1.0.0.css", Properties.Resources.app_1_0_0_css);
            resources.Add("/static/js/app-1.0.0.js", Properties.Resources.app_1_0_0);
            resources.Add("/static/js/lib-1.0.0.js", Properties.Resources.lib_1_0_0);
            resources.Add("/static/js/app.0-1.0.0.js", Properties.Resources.app_0_1_0_0);
            resources.Add("/static/js/app.1-1.0.0.js", Properties.Resources.app_1_1_0_0);
            resources.Add("/static/js/app.2-1.0.0.js", Properties.Resources.app_2_1_0_0);
            resources.Add("/static/js/app.3-1.0.0.js", Properties.Resources.app_3_1_0_0);
            resources.Add("/static/js/app.4-1.0.0.js", Properties.Resources.app_4_1_0_0);
            resources.Add("/static/js/app.5-1.0.0.js", Properties.Resources.app_5_1_0_0);
            resources.Add("/static/js/app.6-1.0.0.js", Properties.Resources.app_6_1_0_0);
            resources.Add("/static/js/app.7-1.0.0.js", Properties.Resources.app_7_1_0_0);
            resources.Add("/static/js/app.8-1.0.0.js", Properties.Resources.app_8_1_0_0);
            resources.Add("/static/js/app.9-1.0.0.js", Properties.Resources.app_9_1_0_0);
            resources.Add("/static/js/app.10-1.0.0.js", Properties.Resources.app_10_1_0_0);
            resources.Add("/static/js/app.11-1.0.0.js", Properties.Resources.app_11_1_0_0);
            resources.Add("/static/js/app.12-1.0.0.js", Properties.Resources.app_12_1_0_0);
            resources.Add("/static/js/app.13-1.0.0.js", Properties.Resources.app_13_1_0_0);
            resources.Add("/static/js/app.14-1.0.0.js", Properties.Resources.app_14_1_0_0);
            resources.Add("/static/js/app.15-1.0.0.js", Properties.Resources.app_15_1_0_0);
            resources.Add("/static/js/app.16-1.0.0.js", Properties.Resources.app_16_1_0_0);
            resources.Add("/static/js/app.17-1.0.0.js", Properties.Resources.app_17_1_0_0);
        }

        /// <summary>
        /// Looks up the request's path, for example /static/css/app-1.0.0.css, and returns its text
        /// with a MIME type chosen from the extension (.css). Host and query are ignored, and
        /// unknown paths or empty resources return null.
        /// </summary>
        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
            IResourceHandler resourceHandler = null;

            Uri uri = new Uri(request.Url);
            String path = uri.AbsolutePath;

            String resourceStr;
            if (m_IdePresentation.ResourceDictionary.TryGetValue(path, out resourceStr))
            {
                if (!String.IsNullOrEmpty(resourceStr))
                {
                    String extension = Path.GetExtension(path);
                    resourceHandler = ResourceHandler.FromString(resourceStr, null, true, ResourceHandler.GetMimeType(extension));
                }
            }
            return resourceHandler;
        }
    }
}
