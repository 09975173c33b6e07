/*
 * Hosts the file explorer view inside the frame, wires the toolbar buttons and the tray icon menu
 * to it, and hands "show" and "exit" requests to the host through frameShowEvent and
 * frameExitEvent. The constructor builds everything in a fixed order: XAML elements first, then
 * button captions and handlers, then the explorer view, then the tray icon. The explorer view
 * reports back through its EnableButton and SetFileInfo events, which toggle Copy/Delete and fill
 * the file info label. The config and info dialogs are kept to one instance each by a field that
 * their closing handler resets to null. FrameClosed ends the frame's life by releasing the icon,
 * dialogs, view and event subscribers in DisposeAll.
 */
using System;
using System.Windows;
using System.Windows.Resources;
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using Hnc.Controls;
using Hnc.Controls.Manager;
using Hnc.Controls.Message;
using Hnc.Controls.Views;
using SmartInput.View.Protocol;
using MessageBox = Hnc.Controls.Message.MessageBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using UserControl = System.Windows.Controls.UserControl;
using System.Data;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Shell;
using SmartInput.Dlg;
using SmartInput.View.widgets;
using System.Threading;
using System.IO;
using System.Windows.Input;

namespace SmartInput.View
{
    /// <summary>
    /// MainFrame.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainFrame : UserControl
    {
        #region member variable

        /// <summary>
        /// Tray icon, created only when FrameEngine exists, so it can stay null. DisposeAll hides
        /// it before disposing it.
        /// </summary>
        private NotifyIcon notifyIcon;
        /// <summary>
        /// Holds the one open config dialog. The dialog's closing handler sets it back to null, so
        /// the next request builds a new dialog. infoDlg below follows the same rule.
        /// </summary>
        private ConfigDlg configDlg;
        private InfoDlg infoDlg;

        /// <summary>
        /// Single explorer instance created in InitViews and kept until DisposeAll.
        /// </summary>
        private ExplorerView explorerView;

        /// <summary>
        /// Raised by the tray "open" item, the O key in the tray menu and a tray double-click. How
        /// the frame is shown is left to the subscriber. frameExitEvent likewise hands exit to the
        /// host.
        /// </summary>
        public event EventHandler frameShowEvent;
        public event EventHandler frameExitEvent;

        #endregion member variable

        #region constructor / deconstructor / initControl

        /// <summary>
        /// InitializeComponent has to run first, because InitControl and InitViews use XAML-named
        /// elements such as CopyBtn and userControl. InitNotification runs last and may open
        /// executePopup straight away.
        /// </summary>
        public MainFrame()
        {
            this.InitializeComponent();
            InitControl();
            InitViews();
            InitNotification();
        }

        /// <summary>
        /// The tray icon is made invisible before Dispose so it leaves the notification area. Its
        /// Icon is disposed separately because NotifyIcon does not own it. The event fields are
        /// cleared so the host's handlers are no longer referenced from this control. executePopup
        /// and userControl are only dereferenced, not disposed.
        /// </summary>
        private void DisposeAll()
        {
            //notification
            if (notifyIcon != null)
            {
                notifyIcon.Visible = false;

                if (notifyIcon.Icon != null)
                {
                    notifyIcon.Icon.Dispose();
                    notifyIcon.Icon = null;
                }

                notifyIcon.Dispose();
                notifyIcon = null;
            }

            if (configDlg != null)
            {
                configDlg.Dispose();
                configDlg = null;
            }

            if (infoDlg != null)
            {
                infoDlg.Dispose();
                infoDlg = null;
            }

            if (executePopup != null)
            {
                executePopup = null;
            }

            if (explorerView != null)
            {
                explorerView.Dispose();
                explorerView = null;
            }

            if (frameShowEvent != null)
            {
                frameShowEvent = null;
            }

            if (frameExitEvent != null)
            {
                frameExitEvent = null;
            }

            userControl = null;
        }
        #endregion

        #region frame event

        public void FrameActivated()
        {
        }

        /// <summary>
        /// The config dialog is closed before DisposeAll disposes it. The info dialog is only
        /// disposed.
        /// </summary>
        public void FrameClosed()
        {
            if (configDlg != null)
                configDlg.Close();

            DisposeAll();
        }

        /// <summary>
        /// Returns true for any override cursor, not only the wait cursor. Command handlers use it
        /// to ignore clicks while an operation has taken over the mouse cursor.
        /// </summary>
        private bool IsWaitCursor()
        {
            if (Mouse.OverrideCursor != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reuses the explorer's lost-focus handler when the frame is deactivated. It passes null
        /// for both sender and args, so that handler must cope with nulls.
        /// </summary>
        public void Deactivated()
        {
            if(explorerView != null)
            {
                explorerView.box_LostFocus(null, null);
            }
        }

        #endregion

        #region init/deinit

        /// <summary>
        /// Event handlers are attached only when the explorer is first created, so a repeated call
        /// does not subscribe twice. userControl is emptied first so the explorer is its only
        /// child. The view starts in large-icon mode.
        /// </summary>
        private void InitViews()
        {
            if (explorerView == null)
            {
                explorerView = new ExplorerView();

                explorerView.EnableButton += onEnableButton;
                explorerView.SetFileInfo += onFileInfo;
            }

            if (userControl.Children.Count > 0)
            {
                userControl.Children.RemoveRange(0, userControl.Children.Count);
            }

            userControl.Children.Add(explorerView);

            explorerView.FrameActivated(Consts.VIEW_LARGEICON);
        }

        /// <summary>
        /// Returns without a tray icon when FrameEngine is null. Each menu caption ends with a
        /// WinForms "&amp;" mnemonic, and the KeyUp handler below maps the same letters A, E, H, O
        /// and X to the same actions.
        /// </summary>
        private void InitNotification()
        {
            ContextMenuStrip contextMenu;
            ToolStripMenuItem info;
            ToolStripMenuItem setting;
            ToolStripMenuItem help;
            ToolStripMenuItem open;
            ToolStripMenuItem exit;

            Icon icon;

            if (SmartInput.App.Instance.FrameEngine == null)
                return;
            
            notifyIcon = new NotifyIcon();

            contextMenu = new ContextMenuStrip();
            notifyIcon.ContextMenuStrip = contextMenu;

            info = new ToolStripMenuItem();
            info.Text = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_NOTI_AppInfo", false) + "(&A)";
            info.Click += delegate(object s, EventArgs e)
            {
                ShowInfo();
            };

            setting = new ToolStripMenuItem();
            setting.Text = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Config", false) + "(&E)";
            setting.Click += delegate(object s, EventArgs e)
            {
                ShowSetting();
            };

            help = new ToolStripMenuItem();
            help.Text = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Help", ContainerType.NORMAL_1, false) + "(&H)";
            help.Click += delegate(object s, EventArgs e)
            {
                ShowHelp();
            };

            open = new ToolStripMenuItem();
            open.Text = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_NOTI_AppOpen", false) + "(&O)";
            open.Click += delegate(object s, EventArgs e)
            {
                if (frameShowEvent != null)
                    frameShowEvent(this, e);
            };

            exit = new ToolStripMenuItem();
            exit.Text = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Exit", false) + "(&X)";
            // Before asking the host to exit, closes and forgets any open dialog so none outlives
            // the frame. The X key in KeyUp raises frameExitEvent without this step.
            exit.Click += delegate(object s, EventArgs e)
            {
                if (infoDlg != null)
                {
                    infoDlg.Close();
                    infoDlg = null;
                }

                if (configDlg != null)
                {
                    configDlg.Close();
                    configDlg = null;
                }

                if (frameExitEvent != null)
                    frameExitEvent(this, e);
            };

            contextMenu.Items.Add(info);
            // The "-" entries split the menu into three groups: info; setting and help; open and
            // exit.
            contextMenu.Items.Add("-");
            contextMenu.Items.Add(setting);
            contextMenu.Items.Add(help);
            contextMenu.Items.Add("-");
            contextMenu.Items.Add(open);
            contextMenu.Items.Add(exit);

            contextMenu.KeyUp += delegate(object s, System.Windows.Forms.KeyEventArgs e)
            {
                if (e.KeyCode == System.Windows.Forms.Keys.A)
                {
                    ShowInfo();
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.E)
                {
                    ShowSetting();
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.H)
                {
                    ShowHelp();
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.O)
                {
                    if (frameShowEvent != null)
                        frameShowEvent(this, e);
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.X)
                {
                    if (frameExitEvent != null)
                        frameExitEvent(this, e);
                }
            };

            notifyIcon.DoubleClick += delegate(object s, EventArgs e)
            {
                if (frameShowEvent != null)
                    frameShowEvent(this, e);
            };

            // The icon is set and made visible only when Utility.getIcon returns one. Without an
            // icon the tray entry stays hidden, but the menu is still built.
            notifyIcon.ContextMenuStrip = contextMenu;
            notifyIcon.Text = SmartInput.App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_AppName", false);
            icon = Utility.getIcon(Utility.ICON_NOTI_SIZE);

            if (icon != null)
            {
                notifyIcon.Icon = icon;
                notifyIcon.Visible = true;
            }

            // 팝업 하면서 확인하는 경우는 프로그램을 실행 시킨 경우 바로 띄어줘야 한다.
            if (ConfigData.GetStartWithTrayIcon() == true)
            {
                ShowPopup();
                // 3초뒤 팝업 닫아 준다.
                // 백그라운드에서 3초 기다렸다가 팝업을 닫아준다.
                new TaskFactory().StartNew(() =>
                {
                    // This sleep runs on a pool thread, so the UI is not blocked. The continuation
                    // is scheduled on the current synchronization context, the UI thread's,
                    // because the WPF Popup must be closed from that thread.
                    Thread.Sleep(3000);
                })
                    .ContinueWith(t => ClosePopup(), CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Positions the popup from the primary screen bounds. On a 1920x1080 screen it sits at
        /// horizontal 1620 and vertical 960, near the bottom-right corner.
        /// </summary>
        public void ShowPopup()
        {
            executePopup.IsOpen = true;

            executePopup.VerticalOffset = Screen.PrimaryScreen.Bounds.Height - 120;
            executePopup.HorizontalOffset = Screen.PrimaryScreen.Bounds.Width - 300;
        }

        public void ClosePopup()
        {
            if (executePopup != null)
                executePopup.IsOpen = false;
        }
        #endregion

        #region init/deinit

        /// <summary>
        /// When FrameEngine is null, returns before touching any control, leaving the XAML
        /// defaults. Copy and Delete start disabled until the explorer raises EnableButton. Menu
        /// captions use WPF's "_" access-key marker, not WinForms "&amp;".
        /// </summary>
        private void InitControl()
        {
            if (SmartInput.App.Instance.FrameEngine == null)
                return;

            CopyBtn.ToolTip = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Copy", false);
            CopyBtn.Click += CopyBtn_Commanding;
            CopyBtn.Image = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("sm_copy.png", ImageCategory.DEFAULT).Source;
            CopyBtn.Text = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Copy", false);
            CopyBtn.IsEnabled = false;

            DeleteBtn.ToolTip = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Delete", false);
            DeleteBtn.Click += DeleteBtn_Commanding;
            DeleteBtn.Image = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("dlg_offset_default.png", ImageCategory.DEFAULT).Source;
            DeleteBtn.Text = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Delete", false);
            DeleteBtn.IsEnabled = false;

            SettingBtn.ToolTip = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Setting", false);
            SettingBtn.Click += SettingBtn_Commanding;
            SettingBtn.Image = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("sm_configdlg.png", ImageCategory.DEFAULT).Source;
            SettingBtn.Text = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Setting", false);
            SettingBtn.HasExpander = true;

            Config.RenderCaption = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Config", false) + "(_O)";
            Config.Commanding += Config_Commanding;

            Disconnect.RenderCaption = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Disconnect", false);
            Disconnect.Commanding += Disconnect_Commanding;
            Disconnect.IsEnabled = false;

            BigIconBtn.ToolTip = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_BigIcon", false);
            BigIconBtn.Click += BigIconBtn_Commanding;
            BigIconBtn.Image = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("view_icon_bic.png", ImageCategory.DEFAULT).Source;

            ListIconBtn.ToolTip = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_ListIcon", false);
            ListIconBtn.Click += ListIconBtn_Commanding;
            ListIconBtn.Image = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("view_icon_side.png", ImageCategory.DEFAULT).Source;

            DetailIconBtn.ToolTip = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_DetailIcon", false);
            DetailIconBtn.Click += DetailIconBtn_Commanding;
            DetailIconBtn.Image = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("view_icon_detail.png", ImageCategory.DEFAULT).Source;

            title.Text = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_AppName", false);
            NotifyAppExecute.Content = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_NOTI_AppExecute", false);
        }
        /// <summary>
        /// Ignored while an override cursor is set. Otherwise copies through the explorer view.
        /// </summary>
        private void CopyBtn_Commanding(object sender, EventArgs e)
        {
            if (IsWaitCursor() == true)
            {
                return;
            }

            explorerView.Copy();
        }

        private void DeleteBtn_Commanding(object sender, EventArgs e)
        {
            if (IsWaitCursor() == true)
            {
                return;
            }

            explorerView.Delete();
        }


        /// <summary>
        /// Opens the button's context menu anchored under the button. A second click closes it,
        /// because IsOpen is toggled.
        /// </summary>
        private void SettingBtn_Commanding(object sender, EventArgs e)
        {
            if (IsWaitCursor() == true)
            {
                return;
            }

            SettingBtn.ContextMenu.PlacementTarget = SettingBtn;
            SettingBtn.ContextMenu.Placement = PlacementMode.Bottom;
            SettingBtn.ContextMenu.IsOpen = !SettingBtn.ContextMenu.IsOpen;
        }

        /// <summary>
        /// The view-mode buttons have no busy guard, so they switch the explorer's display mode
        /// even while an override cursor is set.
        /// </summary>
        private void BigIconBtn_Commanding(object sender, EventArgs e)
        {
            explorerView.FrameActivated(Consts.VIEW_LARGEICON);
        }

        private void ListIconBtn_Commanding(object sender, EventArgs e)
        {
            explorerView.FrameActivated(Consts.VIEW_SIDEBYSIDE);
        }

        private void DetailIconBtn_Commanding(object sender, EventArgs e)
        {
            explorerView.FrameActivated(Consts.VIEW_DETAILS);
        }

        private void Config_Commanding(object sender, EventArgs e)
        {
            if (IsWaitCursor() == true)
            {
                return;
            }

            ShowSetting();
        }

        /// <summary>
        /// Ends the current network session through the application's messenger.
        /// </summary>
        private void Disconnect_Commanding(object sender, EventArgs e)
        {
            if (IsWaitCursor() == true)
            {
                return;
            }

            SmartInput.App.Instance.HNetworkServerMessenger.Disconnect();
        }
        

        private void help_Commanding(object sender, EventArgs e)
        {
            if (IsWaitCursor() == true)
            {
                return;
            }

            ShowHelp();
        }

        /// <summary>
        /// Same busy guard, then exit is left to the frameExitEvent subscriber.
        /// </summary>
        private void exit_Commanding(object sender, EventArgs e)
        {
            if (IsWaitCursor() == true)
            {
                return;
            }

            if (frameExitEvent != null)
                frameExitEvent(this, e);
        }

        #endregion

        #region help/setting/about

        /// <summary>
        /// Allows a single dialog. If one exists and is not active, the current frame, not the
        /// dialog, is activated and the call returns. ShowDialog blocks until the dialog closes,
        /// and its closing handler clears the field.
        /// </summary>
        private void ShowSetting()
        {
            if (SmartInput.App.Instance.FrameEngine == null)
                return;

            if (configDlg != null)
            {
                if (configDlg.IsActive == false)
                {
                    SmartInput.App.Instance.FrameEngine.FrameManager.CurrentFrame.Activate();
                }

                return;
            }

            configDlg = new ConfigDlg(SmartInput.App.Instance.FrameEngine.ControlEngine);
            configDlg.configChangeEvent += delegate(object s, EventArgs e)
            {
            };
            configDlg.closing += delegate(object s, EventArgs e)
            {
                configDlg = null;
            };
            configDlg.ShowDialog();
        }

        /// <summary>
        /// Delegates to HelpUtil with the control engine and null for the other two arguments.
        /// </summary>
        public void ShowHelp()
        {
            if (SmartInput.App.Instance.FrameEngine == null)
                return;

            HelpUtil.DoHelp(SmartInput.App.Instance.FrameEngine.ControlEngine, null, null);
        }

        /// <summary>
        /// Same single-instance pattern as ShowSetting, applied to the info dialog.
        /// </summary>
        public void ShowInfo()
        {
            if (SmartInput.App.Instance.FrameEngine == null)
                return;

            if (infoDlg != null)
            {
                if (infoDlg.IsActive == false)
                {
                    SmartInput.App.Instance.FrameEngine.FrameManager.CurrentFrame.Activate();
                }

                return;
            }

            infoDlg = new InfoDlg(SmartInput.App.Instance.FrameEngine.ControlEngine);
            infoDlg.closing += delegate(object s, EventArgs e)
            {
                infoDlg = null;
            };
            infoDlg.ShowDialog();
        }
        #endregion

        #region explorer event

        /// <summary>
        /// Copy and Delete are always enabled or disabled together, driven by the explorer's
        /// selection state.
        /// </summary>
        private void onEnableButton(bool enable)
        {
            CopyBtn.IsEnabled = enable;
            DeleteBtn.IsEnabled = enable;
        }

        private void onFileInfo(string text)
        {
            FileInfo.Content = text;
        }

        /// <summary>
        /// Public entry point for the host to add a path to the explorer. explorerView is set in
        /// the constructor and cleared only by DisposeAll.
        /// </summary>
        public void updateList(String path)
        {
            explorerView.addData(path);
        }

        /// <summary>
        /// A click on the frame's grid runs the same explorer lost-focus handling as frame
        /// deactivation.
        /// </summary>
        private void Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if(explorerView != null)
            {
                explorerView.box_LostFocus(null, null);
            }
        }
        #endregion
    }
}
