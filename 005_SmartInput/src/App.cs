/*
 * Holds the single App object that owns the FrameEngine, the main FrameWindow and its MainFrame
 * view, and turns window events into MainFrame calls. AppFrameWrapper calls CreateFrame after the
 * frame engine is initialised. CreateFrame builds the window, wires its events, restores its size
 * from ConfigData and shows it, and Loaded then chooses between a tray start and a visible one.
 * Closing either hides the window to the tray or lets it close, depending on forceClose and the
 * ExitWhenClose setting. A UM_FILE_OPEN message from a second launch clears open modal dialogs,
 * and the dialog openers and the BluetoothControl messenger also hang off this singleton.
 */
using System;
using Hnc.Controls;
using Hnc.Controls.Views;
using Hnc.Frame;
using Hnc.Frame.PluginLoader;
using Hnc.Util;
using SmartInput.Actor;
using SmartInput.View;
using System.ComponentModel;
using System.Windows;
using Hnc.Controls.Manager;
using System.Windows.Input;

namespace SmartInput
{
    sealed class App
    {
        /// <summary>
        /// frameWindow and mainFrame stay null until CreateFrame runs, which is why several
        /// handlers check them before use.
        /// </summary>
        FrameWindow frameWindow = null;
        private MainFrame mainFrame = null;
        /// <summary>
        /// Set only by the MainFrame exit event, so that Closing lets the window close instead of
        /// hiding it; CreateFrame resets it to false.
        /// </summary>
        private bool forceClose = false;

        private static App s_Instance = null;
        /// <summary>
        /// Created on first access. The static FrameManager, ControlEngine and ContextMenuManager
        /// properties go through it, so touching any of them builds the App and its FrameEngine.
        /// </summary>
        public static App Instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new App();
                return s_Instance;
            }
        }
        public FrameEngine FrameEngine { get; private set; }
        public FrameWindow SmartInputFrame { get { return frameWindow; } }
        public MainFrame MainFrame { get { return mainFrame; } }

        public static FrameManager FrameManager { get { return Instance.FrameEngine.FrameManager; } }
        public static Engine ControlEngine { get { return Instance.FrameEngine.ControlEngine; } }
        public static ContextMenuManager ContextMenuManager { get { return Instance.FrameEngine.ControlEngine.ContextMenuManager; } }

        /// <summary>
        /// Initial and minimum window size. It is used when no saved size exists, after a maximized
        /// window is restored, and as MinWidth and MinHeight in Loaded.
        /// </summary>
        readonly int defaultW = 800;
        readonly int defaultH = 500;

        /// <summary>
        /// The context menu manager is attached to the engine's ControlEngine here, before any
        /// frame exists.
        /// </summary>
        private App()
        {
            this.FrameEngine = new FrameEngine(true);
            this.FrameEngine.ControlEngine.ContextMenuManager = new ContextMenuManager(FrameEngine.ControlEngine);
        }

        #region Frame 생성 및 실행

        void frameWindow_Loaded(FrameWindow frame)
        {
            #region single instance 처리
            // 윈도우 loaded 이후 multi instance 가 생성될 수 있기 때문에 이곳에서 뮤텍스를 해제하는 걸로.. 
            // http://msdn.microsoft.com/en-us/library/system.threading.mutex.aspx Remarks 부분 참고
            // http://msdn.microsoft.com/en-us/library/system.windows.window.loaded.aspx
            if (AppFrameWrapper.FrameMutex != null)
            {
                // The first instance created this mutex already owned in AppFrameWrapper.Run, on
                // this same UI thread, so it can be released here. A second launch blocks on it
                // until this point.
                AppFrameWrapper.FrameMutex.ReleaseMutex();
                AppFrameWrapper.FrameMutex.Dispose();
                AppFrameWrapper.FrameMutex = null;
            }
            #endregion
            // For a tray start, CreateFrame has already minimized and shown the window, so here it
            // is hidden and only the tray remains; the cursor override is cleared as well.
            if (ConfigData.GetStartWithTrayIcon())
            {
                frameWindow.Hide();

                System.Windows.Input.Mouse.OverrideCursor = null;
            }
            else
            {
                frameWindow.Show();
                if (this.frameWindow.GetWindowState() == WindowState.Minimized)
                {
                    this.frameWindow.Normalize();
                    // Activate() 에서 예외를 던질수 있기 때문에 아래의 두줄로 대체
                    // http://social.msdn.microsoft.com/Forums/eu/wpf/thread/f2bfbb06-b05c-461d-ab61-79d90914c892
                    Application.Current.MainWindow.Activate();
                    // Switching Topmost on and then off lifts the window above the others without
                    // leaving it pinned on top.
                    Application.Current.MainWindow.Topmost = true;
                    Application.Current.MainWindow.Topmost = false;
                    Application.Current.MainWindow.Focus();
                }
            }
            // Losing focus is forwarded to MainFrame as Deactivated, the same call a mouse press
            // in the window makes.
            Application.Current.MainWindow.Deactivated += (s, e) => { mainFrame.Deactivated(); };

            Application.Current.MainWindow.MinWidth = defaultW;
            Application.Current.MainWindow.MinHeight = defaultH;
        }

        /// <summary>
        /// X 버튼 클릭처럼 윈도우 Close를 호출하는 경우 하나의 코드로 처리되도록 통일
        /// prompt 기능 처리 영역
        /// </summary>
        void frameWindow_Closing(object sender, CancelEventArgs e)
        {
            // 트레이 아이콘 하이드 상태에서 종료 시 윈도우 창 크기가 틀어지는 현상 보완 (2014-01-27)
            if (Application.Current.MainWindow.IsVisible)
            {
                // Stored as three doubles: width, height and the WindowState number. For example,
                // {1024, 600, 2} records a maximized 1024x600 window, and CreateFrame reads these
                // values back.
                ConfigData.SetWindowPos(new double[] { frameWindow.Width, frameWindow.Height, (int)frameWindow.GetWindowState() });
            }

            // With the default ExitWhenClose of false, the X button hides the window to the tray
            // and cancels the close. Only forceClose, set by the MainFrame exit event, or
            // ExitWhenClose true lets the window close.
            if (!forceClose && !ConfigData.GetExitWhenClose())
            {
                frameWindow.Hide();
                System.Windows.Input.Mouse.OverrideCursor = null;

                e.Cancel = true;
                return;
            }
            // Handlers are removed only when the close really goes ahead, so a window hidden to
            // the tray keeps its key and MainFrame events.
            UnRegisterEvent();
        }

        /// <summary>
        /// Registered both as the callback passed to FrameManager.CreateFrame and on the Closed
        /// event. It unhooks the message hook and tells MainFrame the frame is gone.
        /// </summary>
        void frameWindow_Closed(FrameWindow frame)
        {
            if (frameWindow != null)
            {
                this.frameWindow.WindowMessageProc -= frameWindow_WindowMessageProc;
            }
            if (mainFrame != null)
            {
                mainFrame.FrameClosed();
            }
        }

        void frameWindow_Activated(FrameWindow frame)
        {
            if (mainFrame != null)
            {
                mainFrame.FrameActivated();
            }
        }

        public void CreateFrame()
        {
            frameWindow = FrameEngine.FrameManager.CreateFrame(frameWindow_Closed, false, true, true);

            frameWindow.Loaded += frameWindow_Loaded;
            frameWindow.Activated += frameWindow_Activated;
            frameWindow.Closed += frameWindow_Closed;
            frameWindow.Closing += frameWindow_Closing;

            frameWindow.HasResizeBorder = false;
            frameWindow.MouseDown += frameWindow_MouseDown;
            frameWindow.WindowMessageProc += frameWindow_WindowMessageProc;
            // MainFrame becomes the window's View. RegisterEvent needs both frameWindow and
            // mainFrame, so it must come after these assignments.
            mainFrame = new MainFrame();

            frameWindow.View = mainFrame; // 상속관계를 무시하기 위해 IVIew를 상속받게 하고 Content만 넣어주는 방식으로 변경


            RegisterEvent();

            // At least two saved entries are read. If a third entry equals Maximized, the window
            // is maximized and then given the default 800x500 size.
            double[] oldPos = ConfigData.GetWindowPos();
            if (oldPos != null)
            {
                frameWindow.Width = oldPos[0];
                frameWindow.Height = oldPos[1];
                if (oldPos.Length > 2 && oldPos[2] == (int)WindowState.Maximized)
                {
                    frameWindow.Maximize();
                    frameWindow.Width = defaultW;
                    frameWindow.Height = defaultH;
                }

            }
            else
            {
                frameWindow.Width = defaultW;
                frameWindow.Height = defaultH;
            }

            // For a tray start the window is minimized before it is shown, and Loaded then hides
            // it.
            if (ConfigData.GetStartWithTrayIcon())
            {
                frameWindow.Minimize();
            }

            frameWindow.Show();

            forceClose = false;
        }

        /// <summary>
        /// Any mouse press in the window gives MainFrame the same Deactivated call as losing focus.
        /// </summary>
        void frameWindow_MouseDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            mainFrame.Deactivated();
        }

        #endregion

        #region Frame event 처리

        /// <summary>
        /// Hook for raw window messages. A UM_FILE_OPEN posted by a second launch passes its lParam
        /// (0, or that launch's thread id) to OpenFromOtherInstance. Every message returns zero and
        /// leaves handled unchanged.
        /// </summary>
        private IntPtr frameWindow_WindowMessageProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == AppFrameWrapper.UM_FILE_OPEN)
            {
                Instance.OpenFromOtherInstance(lParam == IntPtr.Zero ? 0 : lParam.ToInt64());
            }
            return IntPtr.Zero;
        }

        #endregion

        #region 윈도우 메시지 처리
        /// <summary>
        /// Hooks keyboard shortcuts and the MainFrame show and exit requests; UnRegisterEvent
        /// removes the same three handlers.
        /// </summary>
        private void RegisterEvent()
        {
            frameWindow.KeyDown += frameWindow_KeyDown;

            mainFrame.frameShowEvent += mainFrame_frameShowEvent;
            mainFrame.frameExitEvent += mainFrame_frameExitEvent;
        }


        private void UnRegisterEvent()
        {
            frameWindow.KeyDown -= frameWindow_KeyDown;
            mainFrame.frameShowEvent -= mainFrame_frameShowEvent;
            mainFrame.frameExitEvent -= mainFrame_frameExitEvent;
        }



        void frameWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (frameWindow != null)
            {
                // The key counts as handled only when ProcessShortCut returns a value for an
                // application-level shortcut.
                e.Handled = this.frameWindow.ProcessShortCut(e, ShortCutMode.Application, true).HasValue;
            }
        }

        /// <summary>
        /// Brings a hidden or minimized window back, the same way Loaded does for a normal start.
        /// </summary>
        void mainFrame_frameShowEvent(object sender, EventArgs e)
        {
            if (frameWindow != null)
            {
                frameWindow.Show();
                if (frameWindow.GetWindowState() == WindowState.Minimized)
                {
                    frameWindow.Normalize();
                    // Activate() 에서 예외를 던질수 있기 때문에 아래의 네줄로 대체
                    // http://social.msdn.microsoft.com/Forums/eu/wpf/thread/f2bfbb06-b05c-461d-ab61-79d90914c892
                    Application.Current.MainWindow.Activate();
                    Application.Current.MainWindow.Topmost = true;
                    Application.Current.MainWindow.Topmost = false;
                    Application.Current.MainWindow.Focus();
                }
            }
        }

        void mainFrame_frameExitEvent(object sender, EventArgs e)
        {
            // forceClose is set before Close so that Closing does not hide the window and cancel.
            // Shutdown then ends the WPF application, which raises AppFrameWrapper's Exit handler.
            forceClose = true;
            if (frameWindow != null)
            {
                frameWindow.Close();
            }
            Application.Current.Shutdown();
        }

        #endregion

        #region 다이얼로그 호출
        /// <summary>
        /// Does nothing until CreateFrame has created the MainFrame.
        /// </summary>
        public void openAboutDlg()
        {
            if (mainFrame != null)
            {
                mainFrame.ShowInfo();
            }
        }

        public void openHelpDlg()
        {
            // Opens help through HelpUtil, passing the control engine and null for the other two
            // arguments.
            HelpUtil.DoHelp(Instance.FrameEngine.ControlEngine, null, null);
        }
        #endregion

        #region HNetService 호출
        /// <summary>
        /// Created by initHNetworkService and cleared by disposeHNetworkService; AppFrameWrapper
        /// feeds it incoming data and status.
        /// </summary>
        public BluetoothControl HNetworkServerMessenger { get; private set; }


        /// <summary>
        /// BluetoothControl receives mainFrame, so this must run after CreateFrame, an order
        /// AppFrameWrapper's startup keeps. Repeated calls keep the existing instance.
        /// </summary>
        public void initHNetworkService()
        {
            if (HNetworkServerMessenger == null)
                HNetworkServerMessenger = new BluetoothControl(mainFrame);
        }

        /// <summary>
        /// A second call finds the property null and does nothing.
        /// </summary>
        public void disposeHNetworkService()
        {
            if (HNetworkServerMessenger != null)
            {
                HNetworkServerMessenger.Dispose();
                HNetworkServerMessenger = null;
            }
        }
        #endregion

        #region 재실행 처리

        /// <summary>
        /// Reached from the message hook when another launch signals this one. It clears the
        /// control engine's modal dialog state and skips that step when the engine or its
        /// DlgManager is null.
        /// </summary>
        public void OpenFromOtherInstance(Int64 threadId)
        {
            if (ControlEngine != null)
            {
                if (ControlEngine.DlgManager != null)
                {
                    ControlEngine.DlgManager.ClearModal();
                }
            }
        }

        #endregion
    }
}
