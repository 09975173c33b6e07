/*
 * Runs the agent as a hidden form with a tray icon and passes the phone connection's state and
 * messages between the communicator and the host apps. Host apps register channels keyed by URL
 * and tagged with the function key from their -F argument. The communicator reports socket state
 * through UpdateUI and sends replies through WriteData, and status changes are broadcast to
 * channel snapshots taken under a lock. A one-shot timer drops the phone after ten idle minutes.
 * StopServices shuts everything down once, whether the app exits from the menu or the form is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using DrataBex.Contract;
using DrataBex.Host.Contract;

namespace DrataBex.Agent
{
    /// <summary>
    /// The agent's hidden main form: its tray icon and menu, the channels of the host apps and the
    /// phone's communicator with its idle watchdog.
    /// </summary>
    public class MainFrame : Form
    {
        /// <summary>
        /// 600000 ms; the timer fires once each time it is armed, not periodically.
        /// </summary>
        private const int IDLE_TIMEOUT = 10 * 60 * 1000;
        private const string RUN_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string AGENT_KEY = @"Software\Hnc\DrataBex.Agent";
        /// <summary>
        /// Stored as a DWord under AGENT_KEY; 1 means on, and a missing key or value counts as off.
        /// </summary>
        private const string AUTO_RUN_WHEN_OFFICE_START = "AutoRunWhenOfficeStart";

        public VCControl mVCControl = new VCControl();

        private readonly ResourceManager mResource;
        /// <summary>
        /// Keyed by the channel's URL; registering the same URL again replaces the older channel.
        /// </summary>
        private readonly Dictionary<string, NetworkService> mChannels = new Dictionary<string, NetworkService>();
        /// <summary>
        /// Function keys absent from this map count as enabled.
        /// </summary>
        private readonly Dictionary<string, bool> mFunctionEnable = new Dictionary<string, bool>();
        private int mNetworkState = (int)SocketStatus.Error;

        private IContainer components = new Container();
        private NotifyIcon mNotifyIcon;
        private ToolStripMenuItem mAutoRunWindow;
        private ToolStripMenuItem mAutoRunOffice;
        private System.Threading.Timer mIdleTimer;
        private NetworkServiceHost mServiceHost;
        private TCPCommunicator mCommunicator;
        private bool mStopped;

        private static string AgentName
        {
            get { return System.IO.Path.GetFileNameWithoutExtension(Constants.ConnectAgentName); }
        }

        /// <summary>
        /// The resource manager is stored before InitializeComponent because the tray menu takes
        /// its texts from it. The idle timer is created disarmed, so it does nothing until
        /// StartTimer or ResetTimer arms it.
        /// </summary>
        public MainFrame(ResourceManager resource)
        {
            mResource = resource;
            InitializeComponent();

            mIdleTimer = new System.Threading.Timer(OnIdle, null, Timeout.Infinite, Timeout.Infinite);
            mServiceHost = new NetworkServiceHost(this);
            mServiceHost.Start();
            mCommunicator = new TCPCommunicator(this);
            mCommunicator.Init();
        }

        private void InitializeComponent()
        {
            string owner = IsAdministrator() ? mResource.GetString(ResourceManager.ID_TOOLTIP_MENU_APP_OWNER) : "";

            ContextMenuStrip menu = new ContextMenuStrip(components);
            menu.Items.Add(mResource.GetString(ResourceManager.ID_TOOLTIP_MENU_INIT_CONNECT), null, OnInitConnect);
            menu.Items.Add(mResource.GetString(ResourceManager.ID_TOOLTIP_MENU_APP_INFORMATION), null, OnInformation);
            mAutoRunWindow = new ToolStripMenuItem(mResource.GetString(ResourceManager.ID_TOOLTIP_MENU_APP_AUTO_RUN_WHEN_WINDOW_START), null, OnAutoRunWhenWindowStart);
            mAutoRunWindow.Checked = IsAutoRunWhenWindowStart();
            menu.Items.Add(mAutoRunWindow);
            mAutoRunOffice = new ToolStripMenuItem(mResource.GetString(ResourceManager.ID_TOOLTIP_MENU_APP_AUTO_RUN_WHEN_OFFICE_START), null, OnAutoRunWhenOfficeStart);
            mAutoRunOffice.Checked = IsAutoRunWhenOfficeStart();
            menu.Items.Add(mAutoRunOffice);
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(mResource.GetString(ResourceManager.ID_TOOLTIP_MENU_APP_EXIT), null, OnExit);

            mNotifyIcon = new NotifyIcon(components);
            mNotifyIcon.Icon = new Icon(GetType().Assembly.GetManifestResourceStream("DrataBex.Agent.agent.ico"));
            mNotifyIcon.Text = string.Format(mResource.GetString(ResourceManager.ID_TOOLTIP_SUMMARY), owner).Trim();
            mNotifyIcon.ContextMenuStrip = menu;
            mNotifyIcon.Visible = true;

            Text = mResource.GetString(ResourceManager.ID_TOOLTIP_MENU_APP_NAME);
            ShowInTaskbar = false;
            WindowState = FormWindowState.Minimized;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
        }

        /// <summary>
        /// The form only hosts the tray icon, so it hides as soon as it is shown; an administrator
        /// who answers anything but Yes to the warning exits the agent.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Hide();
            if (IsAdministrator() && MessageBox.Show(mResource.GetString(ResourceManager.ID_TOOLTIP_MENU_APP_AUTH_DIALOG_SUMMARY),
                    mResource.GetString(ResourceManager.ID_TOOLTIP_MENU_APP_NAME), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                OnExit(this, EventArgs.Empty);
            }
        }

        private static bool IsAdministrator()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        #region Menu
        private void OnInitConnect(object sender, EventArgs e)
        {
            mCommunicator.ResetNetworkState();
        }

        private void OnInformation(object sender, EventArgs e)
        {
            string name = mResource.GetString(ResourceManager.ID_TOOLTIP_MENU_APP_NAME);
            MessageBox.Show(name + " " + Assembly.GetExecutingAssembly().GetName().Version, name, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void OnAutoRunWhenWindowStart(object sender, EventArgs e)
        {
            // CreateSubKey opens the key or creates it. The check mark's current state decides the
            // direction, and the false argument keeps DeleteValue from throwing when the value is
            // already gone.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RUN_KEY))
            {
                if (mAutoRunWindow.Checked)
                    key.DeleteValue(AgentName, false);
                else
                    key.SetValue(AgentName, "\"" + Application.ExecutablePath + "\"");
            }
            mAutoRunWindow.Checked = IsAutoRunWhenWindowStart();
        }

        private void OnAutoRunWhenOfficeStart(object sender, EventArgs e)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AGENT_KEY))
            {
                // Writes the opposite of the current check: checked writes 0 and unchecked writes
                // 1, then the check is re-read from the registry.
                key.SetValue(AUTO_RUN_WHEN_OFFICE_START, mAutoRunOffice.Checked ? 0 : 1, RegistryValueKind.DWord);
            }
            mAutoRunOffice.Checked = IsAutoRunWhenOfficeStart();
        }

        private static bool IsAutoRunWhenWindowStart()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RUN_KEY))
            {
                return key != null && key.GetValue(AgentName) != null;
            }
        }

        private static bool IsAutoRunWhenOfficeStart()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AGENT_KEY))
            {
                return key != null && Convert.ToInt32(key.GetValue(AUTO_RUN_WHEN_OFFICE_START, 0)) == 1;
            }
        }

        private void OnExit(object sender, EventArgs e)
        {
            // The channels hear of the exit before the services behind them are stopped.
            NotifyNetworkStatusAll(Constants.CONNECT_STATUS_AGENT_EXIT);
            StopServices();
            mNotifyIcon.Visible = false;
            Application.Exit();
        }
        #endregion

        #region Channels of the host apps
        public void RegisterChannel(NetworkService channel, string url, string arguments)
        {
            // The function key is the token after -F: "-F HFK_SI -x" gives HFK_SI, while a
            // trailing -F or no -F gives an empty key, which FindChannel never matches.
            string[] args = (arguments ?? "").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int index = Array.IndexOf(args, "-F");
            channel.Url = url;
            channel.FunctionKey = index >= 0 && index + 1 < args.Length ? args[index + 1] : "";
            lock (mChannels)
                mChannels[url] = channel;
            DrataBexEventLog.Info("RegisterChannel: " + url + " " + channel.FunctionKey);
            // A new channel learns the current socket state at once instead of waiting for the
            // next change.
            channel.NotifyStatus(mNetworkState, channel.FunctionKey, false);
        }

        public void UnregisterChannel(NetworkService channel)
        {
            lock (mChannels)
            {
                NetworkService registered;
                // Removes the entry only when the URL still maps to this same channel, so a stale
                // channel cannot drop a newer one registered under its URL.
                if (channel.Url != null && mChannels.TryGetValue(channel.Url, out registered) && registered == channel)
                    mChannels.Remove(channel.Url);
            }
        }

        private NetworkService[] Channels()
        {
            // Returns a copy, so callers notify channels outside the lock and a registration
            // during a broadcast does not disturb it.
            lock (mChannels)
                return mChannels.Values.ToArray();
        }

        private bool IsFunctionEnable(string functionKey)
        {
            bool enable;
            lock (mFunctionEnable)
                return !mFunctionEnable.TryGetValue(functionKey, out enable) || enable;
        }

        public void RequestFunctionEnableState(string url, string functionKey)
        {
            NetworkService channel;
            lock (mChannels)
                mChannels.TryGetValue(url, out channel);
            // The enable flag rides in the data argument of NotifyStatus; an unknown URL gets no
            // reply.
            if (channel != null)
                channel.NotifyStatus(Constants.CONNECT_STATUS_FUNCTION_STATE, functionKey, IsFunctionEnable(functionKey));
        }

        public void SetEnableOfFuction(string url, string functionKey, bool enable)
        {
            lock (mFunctionEnable)
                mFunctionEnable[functionKey] = enable;
            // After the flag is stored, the requesting channel is told the new state.
            RequestFunctionEnableState(url, functionKey);
        }

        public INetworkService FindChannel(string functionKey, int type)
        {
            // Gives null for an empty or disabled key, and otherwise the first registered channel
            // with that key; the type argument is not used.
            if (string.IsNullOrEmpty(functionKey) || !IsFunctionEnable(functionKey))
                return null;
            return Channels().FirstOrDefault(c => c.FunctionKey == functionKey);
        }

        public string GetUrlOfChannel(INetworkService channel)
        {
            NetworkService service = channel as NetworkService;
            return service != null ? service.Url : null;
        }

        public void WakeUpChannelAll()
        {
            // Each channel is sent ConnStatusOff with its own function key.
            foreach (NetworkService channel in Channels())
                channel.NotifyStatus((int)ConnStatus.ConnStatusOff, channel.FunctionKey, false);
        }

        public void NotifyNetworkStatusAll(int status)
        {
            foreach (NetworkService channel in Channels())
                channel.NotifyStatus(status, channel.FunctionKey, false);
        }

        public void NotifyNetworkStatusAll(string functionKey, int status)
        {
            // Unlike the overload above, every channel receives the given function key rather than
            // its own.
            foreach (NetworkService channel in Channels())
                channel.NotifyStatus(status, functionKey, false);
        }

        public void NotifyNetworkStatusAllExcludeChannel(INetworkService exclude, string functionKey, int status)
        {
            foreach (NetworkService channel in Channels())
            {
                // Compared by reference, so only that exact channel object is skipped.
                if (channel != exclude)
                    channel.NotifyStatus(status, functionKey, false);
            }
        }

        public void NotifyDisconnect(string functionKey, string headerKey)
        {
            DrataBexEventLog.Info("NotifyDisconnect: " + functionKey + " " + headerKey);
            // Only the channel of that function key is told, and only while the key is enabled;
            // headerKey is only logged.
            INetworkService channel = FindChannel(functionKey, -1);
            if (channel != null)
                channel.NotifyStatus((int)ConnStatus.ConnStatusOff, functionKey, false);
        }
        #endregion

        #region The phone
        public void UpdateUI(int type, string data, int state)
        {
            // Only StatusNetwork updates the stored state; other types are only logged.
            if (type == ReceiveDataType.StatusNetwork)
                mNetworkState = state;
            DrataBexEventLog.Debug("UpdateUI: " + type + " " + data + " " + state);
        }

        /// <summary>
        /// Sends the phone a reply: "Drameza" Z byte count Z function key Z app Z and the content.
        /// </summary>
        public void WriteData(string fk, string app, string str)
        {
            string separator = Constants.MESSAGE_SEPERATOR;
            byte[] content = Encoding.UTF8.GetBytes(str);
            // The count is the content's UTF-8 byte length, not its character count, so "é" counts
            // 2.
            byte[] header = Encoding.UTF8.GetBytes(Constants.MESSAGE_HEADER_COMMON + separator + content.Length + separator + fk + separator + app + separator);
            mCommunicator.SendData(header.Concat(content).ToArray());
        }

        public void StartTimer()
        {
            // StartTimer and ResetTimer do the same thing: they restart a single ten-minute
            // countdown, replacing any that was running.
            mIdleTimer.Change(IDLE_TIMEOUT, Timeout.Infinite);
        }

        public void ResetTimer()
        {
            mIdleTimer.Change(IDLE_TIMEOUT, Timeout.Infinite);
        }

        public void StopTimer()
        {
            mIdleTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread, and passes true for restart to
        /// Disconnect.
        /// </summary>
        private void OnIdle(object state)
        {
            DrataBexEventLog.Info("The phone has been idle too long.");
            mCommunicator.Disconnect(true);
        }
        #endregion

        private void StopServices()
        {
            // The exit path and Dispose both call this; the flag makes every call after the first
            // return at once.
            if (mStopped)
                return;
            mStopped = true;
            // The phone connection is closed without restart before the service host stops and the
            // timer is disposed.
            mCommunicator.Disconnect(false);
            mServiceHost.Stop();
            mIdleTimer.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopServices();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
