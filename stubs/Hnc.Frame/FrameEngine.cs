/*
 * Stand-in for Hnc.Frame.FrameEngine of the frame library (Hnc.Frame.dll): the engine of one
 * program, with its controls engine and frames, and its link to the connection agent. The link
 * goes through the network-host plug-in: DrataBex.Host.Contract's LoadDll loads it from the
 * program's folder, the service starts at the program's host address, and what the agent sends
 * comes back into the handlers the program set, queued on the thread that initialised the engine.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DrataBex.Host.Contract;
using Hnc.Configuration;
using Hnc.Controls;
using Microsoft.Win32;

namespace Hnc.Frame
{
    public delegate void HNetStatusCommunicateHandler(object sender, int status, string functionKey);

    public class FrameEngine
    {
        private Dispatcher dispatcher;
        private ReceiveMessageHandler dataHandler;
        private HNetStatusCommunicateHandler statusHandler;
        private IHostService hostService;

        public FrameEngine(bool isMainEngine)
        {
            ControlEngine = new Engine();
            FrameManager = new FrameManager(this);
        }

        public Engine ControlEngine { get; private set; }
        public FrameManager FrameManager { get; private set; }

        /// <summary>
        /// True when files of the program's folder wait to be replaced at the next start of
        /// Windows (an update ran while they were in use); the user is told to restart first.
        /// </summary>
        public static bool IsRequiredReboot()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            string[] pending = null;
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Session Manager"))
                    pending = key == null ? null : key.GetValue("PendingFileRenameOperations") as string[];
            }
            catch (Exception)
            {
            }
            if (pending == null || !pending.Any(p => p.IndexOf(folder, StringComparison.OrdinalIgnoreCase) >= 0))
                return false;
            System.Windows.MessageBox.Show("The program was updated. Restart Windows before starting it.", Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName));
            return true;
        }

        public void Init(string productName, string versionName, string appName)
        {
            ProductInfo.ProductName = productName;
            ProductInfo.VersionName = versionName;
            ProductInfo.AppName = appName;
            dispatcher = Dispatcher.CurrentDispatcher;
        }

        public void Exit()
        {
            if (hostService != null)
            {
                hostService.StopService();
                hostService = null;
            }
        }

        public void SetDrataBexmunicateHandler(ReceiveMessageHandler dataHandler, HNetStatusCommunicateHandler statusHandler)
        {
            this.dataHandler = dataHandler;
            this.statusHandler = statusHandler;
        }

        /// <summary>Loads the network-host plug-in beside the program and starts its service with the arguments.</summary>
        public void StartHNetHostServiceManual(string arguments)
        {
            var loader = new LoadDll();
            if (!loader.initialize(AppDomain.CurrentDomain.BaseDirectory))
                return;
            hostService = loader.getInstance() as IHostService;
            if (hostService != null)
                hostService.StartService(Constants.getHostURL(ProductInfo.AppName, Environment.UserName), arguments, OnHostMessage, OnHostStatus);
        }

        public void SendToHNetHostService(string functionKey, string data)
        {
            if (hostService != null)
                hostService.SendMsg(functionKey, ProductInfo.AppName, data);
        }

        private void OnHostMessage(object sender, string header, string data, string path)
        {
            Post(() => { if (dataHandler != null) dataHandler(sender, header, data, path); });
        }

        private void OnHostStatus(object sender, int status, string functionKey, bool enabled)
        {
            Post(() => { if (statusHandler != null) statusHandler(sender, status, functionKey); });
        }

        /// <summary>
        /// Queued even on the engine's own thread, so that what the service reports while it
        /// starts reaches the program once its start-up is over.
        /// </summary>
        private void Post(Action action)
        {
            if (dispatcher == null)
                action();
            else
                dispatcher.BeginInvoke(action);
        }
    }
}
