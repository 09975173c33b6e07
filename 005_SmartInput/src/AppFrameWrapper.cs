/*
 * Starts the program under a single-instance rule and runs the WPF application around the App
 * singleton. Run tries to own a named mutex. If another instance already owns it, Run waits for
 * that instance's frame mutex, finds the other process by its executable path, restores and raises
 * its main window, posts UM_FILE_OPEN to it and returns without starting WPF. The first instance
 * instead takes the frame mutex and runs an Application. That Application's Startup initialises
 * the FrameEngine, creates the frame and starts the DrataBex host service, and its Exit shuts them
 * down. Host data and status callbacks are forwarded to App's BluetoothControl messenger.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Hnc.Controls.Native;
using Hnc.Windows;
using System.Collections.Generic;
using System.Windows;
using Hnc.Controls;
using SmartInput.View;
using Hnc.Util;

namespace SmartInput
{
    sealed class AppFrameWrapper
    {
        public const string VersionName = "110";
        public const string AppName = "SmartInput";
        /// <summary>
        /// Created with initiallyOwned true, so the process that creates it first owns it on the
        /// thread that first touched this class. Later launches get a handle to the existing mutex
        /// without ownership.
        /// </summary>
        private static Mutex mutex = new Mutex(true, $"SmartInputAppMain_{VersionName}");

        /// <summary>
        /// A second mutex that a first instance holds from Run until App's Loaded handler releases
        /// it, so a second launch waits until the window exists.
        /// </summary>
        public static Mutex FrameMutex = null;
        /// <summary>
        /// Window message id obtained through OSUtil. It is used both to post the message and to
        /// recognise it in App's hook.
        /// </summary>
        public static uint UM_FILE_OPEN = OSUtil.AddUACWindowMessageFilter(1226u);

        private const string productName = "bravomex";

        private Application application;

        public AppFrameWrapper()
        {
        }

        /// <summary>
        /// Must run before App.CreateFrame, which asks FrameEngine.FrameManager for the window.
        /// </summary>
        private void InitFrameEngine()
        {
            App.Instance.FrameEngine.Init(productName, VersionName, AppName);
            App.Instance.FrameEngine.FrameManager.AllFrameClosed += FrameManager_AllFrameClosed;
        }

        /// <summary>
        /// Matches processes with the same name, a different id and the same executable path,
        /// compared case-insensitively, so copies run from another folder are not counted.
        /// </summary>
        private List<Process> FindOtherProcess(Process current)
        {
            var otherProcesses = new List<Process>();
            var processes = Process.GetProcessesByName(current.ProcessName);
            foreach (var process in processes)
            {
                if (process.Id != current.Id && process.MainModule.FileName.ToLower() == current.MainModule.FileName.ToLower())
                {
                    otherProcesses.Add(process);
                }
            }
            return otherProcesses;
        }

        public bool Run(bool isSingleInstance, string[] commandline)
        {
            if (isSingleInstance)
            {
                // 싱글 인스턴스 실행 방법 (테스트 해본 결과 Mutex 방법을 사용하는것이 좋을것 같습니다.)
                // Mutex 방법: 코드가 간결하다는 장점이 있으나 두개의 인스턴스를 생성한 후 하나를 종료하면 다른 하나도 함께 종료되는 경향이 있음
                // FindWindow 방법: 종료에 관한 문제는 발생하지 않지만 프로그램이 종료되는 경우가 있음.. 제목을 변경하는게 그 이유일 수도 있음 

                var otherRuning = false;
                try
                {
                    // In the first instance the thread already owns the mutex from its
                    // constructor, so this zero-timeout wait succeeds. In a later launch the wait
                    // fails at once, which marks another instance as running.
                    otherRuning = !mutex.WaitOne(TimeSpan.Zero, true);
                }
                catch (AbandonedMutexException)
                {
                    // An abandoned mutex means its previous owner ended without releasing it. The
                    // wait still acquires it, so this launch carries on as the first instance.
                    otherRuning = false;
                }

                if (otherRuning)
                {
                    #region existing instance running
                    try
                    {
                        // 프레임 없는 상태에서 이전 프로그램이 종료되고 시작하는 경우 
                        FrameMutex = new Mutex(true, $"SmartInputAppMain_{VersionName}_Frame");
                        // Blocks until the running instance's Loaded handler releases the frame
                        // mutex, then lets it go at once. If no other holder exists, the
                        // constructor already owns it and the wait returns immediately.
                        FrameMutex.WaitOne();
                        FrameMutex.ReleaseMutex();
                        FrameMutex.Dispose();
                        FrameMutex = null;
                    }
                    catch (AbandonedMutexException)
                    {
                    }
                    // 핸들은 동시 실행이 안되고 같은 프로세스만 체크가 가능하여 이름으로 처리하는 방법으로 변경 
                    var me = Process.GetCurrentProcess();
                    var list = FindOtherProcess(me);
                    // With no matching process found, this launch simply ends.
                    if (list.Count == 0) // 다른 윈도우로 검색 했을 경우 동일 이름의 윈도우가 없을수도 있음..
                        return false;

                    Int64 threadId = 0;
                    // Command-line arguments are handed over through a memory-mapped file keyed by
                    // app name and version, together with this thread's id; without arguments the
                    // id stays 0.
                    if (commandline.Length > 0)
                    {
                        threadId = NativeMethods.GetCurrentThreadId();
                        OSUtil.CreateOpenMemoryMappedFile(AppName, VersionName, commandline, ref threadId);
                    }
                    foreach (var item in list)
                    {
                        // Only the first matching process that has a main window is restored,
                        // raised and signalled, and Run returns right after it.
                        if (item.MainWindowHandle != IntPtr.Zero)
                        {
                            var place = WINDOWPLACEMENT.Default;
                            NativeMethods.GetWindowPlacement(item.MainWindowHandle, ref place);
                            if (place.ShowCmd == ShowWindowCommands.Minimized)
                                NativeMethods.ShowWindow(item.MainWindowHandle, (int)ShowWindowCommands.Restore);
                            NativeMethods.BringWindowToTop(item.MainWindowHandle);
                            NativeMethods.SetForegroundWindow(item.MainWindowHandle);
                            // lParam is zero when there are no arguments and the current thread id
                            // otherwise; App's hook passes it on to OpenFromOtherInstance.
                            if (commandline.Length == 0)
                                NativeMethods.PostMessage(item.MainWindowHandle, UM_FILE_OPEN, IntPtr.Zero, IntPtr.Zero);
                            else
                                NativeMethods.PostMessage(item.MainWindowHandle, UM_FILE_OPEN, IntPtr.Zero, (IntPtr)NativeMethods.GetCurrentThreadId());
                            return false;
                        }
                    }
                    return false; // the running instance sits in the tray with no main window: it stays the only one
                    #endregion
                }
                else
                {
                    #region first instance running
                    FrameMutex = new Mutex(true, $"SmartInputAppMain_{VersionName}_Frame");
                    #endregion
                }
            }

            // Reached by the first instance, or whenever isSingleInstance is false. Run blocks
            // here until the application shuts down and then returns false, as every path of this
            // method does.
            this.application = new Application();
            application.Startup += application_Startup;
            application.Exit += application_Exit;
            application.Run();

            return false;
        }

        /// <summary>
        /// Order matters here. The engine is initialised before the frame is created, and the host
        /// service starts last because initHNetworkService hands the new MainFrame to
        /// BluetoothControl.
        /// </summary>
        private void application_Startup(object sender, StartupEventArgs e)
        {
            InitFrameEngine();
            App.Instance.CreateFrame();

            InitDrataBexService();
        }

        /// <summary>
        /// Releases the single-instance mutex once every frame is closed, so a new launch can
        /// become the first instance. Nulling the field makes this run at most once.
        /// </summary>
        private void FrameManager_AllFrameClosed(object sender, EventArgs e)
        {
            if (mutex != null)
            {
                try
                {
                    mutex.ReleaseMutex();
                }
                catch (ApplicationException)
                {
                    // can throw the ApplicationException 
                    // 없는 뮤텍스를 해제하려 하면 예외가 발생함.
                }
                mutex.Dispose();
                mutex = null;
            }
        }

        /// <summary>
        /// The AllFrameClosed handler is removed before FrameEngine.Exit, and the Bluetooth
        /// messenger is disposed after it.
        /// </summary>
        private void application_Exit(object sender, ExitEventArgs e)
        {
            App.Instance.FrameEngine.FrameManager.AllFrameClosed -= FrameManager_AllFrameClosed;
            App.Instance.FrameEngine.Exit();

            ExitDrataBexService();
        }

        /// <summary>
        /// Host data and status callbacks are registered before the service starts. The messenger
        /// is given HNetHostSender, so its outgoing messages reach
        /// FrameEngine.SendToHNetHostService.
        /// </summary>
        private void InitDrataBexService()
        {
            ////// Bluetooth 통신 과정있음...
            App.Instance.FrameEngine.SetDrataBexmunicateHandler(HNetDataCommunicateHandler, HNetStatusCommunicateHandler);

            App.Instance.FrameEngine.StartHNetHostServiceManual("-F HFK_SI -B");

            if (App.Instance.HNetworkServerMessenger == null)
                App.Instance.initHNetworkService();
            App.Instance.HNetworkServerMessenger.SetHNetHostSenderHandler(HNetHostSender);
        }

        private void ExitDrataBexService()
        {
            App.Instance.disposeHNetworkService();
        }

        /// <summary>
        /// DrataBexmunicateProcess.HNetHostSender 매소드
        /// </summary>
        /// <param name="functionKey">FunctionKey</param>
        /// <param name="data">Data</param>
        private void HNetHostSender(string functionKey, string data)
        {
            App.Instance.FrameEngine.SendToHNetHostService(functionKey, data);
        }

        //HNetDataCommunicateHandler Bluetooth통신로직을 지원하는 기존 규격...
        private void HNetDataCommunicateHandler(object sender, string header, string data, string savePath)
        {
            if (App.Instance.HNetworkServerMessenger != null)
                App.Instance.HNetworkServerMessenger.ReceiveMessage(header, data, savePath);
        }

        //HNetStatusCommunicateHandler Bluetooth통신로직을 지원하는 기존 규격...(서버 상태 확인용 콜백함수)
        private void HNetStatusCommunicateHandler(object sender, int status, string functionKey)
        {
            // An agent-exit status shuts down the whole application instead of being forwarded;
            // any other status goes to the messenger if one exists.
            if (status == DrataBex.Host.Contract.Constants.CONNECT_STATUS_AGENT_EXIT)
            {
                Application.Current.Shutdown();
            }
            else
            {
                if (App.Instance.HNetworkServerMessenger != null)
                    App.Instance.HNetworkServerMessenger.ReceiveStatus(status);
            }
        }

        /// <summary>
        /// HNet 호스트 서비스로 데이터를 전송한다.
        /// </summary>
        /// <param name="functionKey">FunctionKey</param>
        /// <param name="data">Data</param>
        public void SendToHNetHost(string functionKey, string data)
        {
            App.Instance.FrameEngine.SendToHNetHostService(functionKey, data);
        }
    }
}
