/*
 * Settings dialog whose layout comes from smartinput_configdlg.xml and whose fields mirror
 * ConfigData. OnInitDialog fills the save-folder edit and three check boxes from the registry and
 * hooks four buttons. Each widget is looked up by id and skipped without error when it is not
 * found or has another type. The browse and reset buttons change only what the dialog shows, while
 * the default-folder button writes the default folder to the registry at once. The Set button
 * writes all fields, raises configChangeEvent and closes, and Dispose drops every subscriber to
 * both events.
 */
using System;
using Hnc.Controls;
using Hnc.Controls.Views;
using Hnc.Controls.Widgets;
using Hnc.Controls.Native;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace SmartInput.Dlg
{
    /// <summary>
    /// 설정 다이얼로그
    /// </summary>
    class ConfigDlg : Dialog
    {
        /// <summary>
        /// 설정 적용 버튼 클릭 이벤트 핸들러
        /// </summary>
        public event EventHandler configChangeEvent;

        /// <summary>
        /// 다이얼로그 닫기 버튼 클릭 이벤트 핸들러
        /// </summary>
        public event EventHandler closing;

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="engine">Hnc.Controls.Engine 객체</param>
        public ConfigDlg(Engine engine)
            : base(engine, "smartinput_configdlg.xml")
        {
        }

        #region dispose

        /// <summary>
        /// Guards Dispose so the events are cleared and the base is disposed only once.
        /// </summary>
        private bool disposed;

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Subscribers are dropped only on explicit disposal, so the dialog stops
                    // referencing their targets.
                    UnregisterEvent();
                }
                base.Dispose(disposing);
                disposed = true;
            }
        }

        private void UnregisterEvent()
        {
            configChangeEvent = null;
            closing = null;
        }
        #endregion

        #region 다이얼로그 제어

        /// <summary>
        /// Raises closing with null event data.
        /// </summary>
        protected override void OnClosed()
        {
            if (closing != null)
                closing(this, null);
        }

        protected override void OnInitDialog()
        {
            base.OnInitDialog();

            InitDefaultValues();
            InitCommanding();

        }

        private void InitDefaultValues()
        {
            var widget = this.Find(@"IDC_SAVE_PATH", true);
            var savePath = widget as Edit;
            if (savePath != null)
            {
                savePath.Text = ConfigData.GetSavePath();
            }

            widget = this.Find(@"IDC_SAVE_NOTIFICATION", true);
            var saveNotification = widget as Check;
            if (saveNotification != null)
            {
                saveNotification.IsChecked = ConfigData.GetSaveNotification();
            }

            widget = this.Find(@"IDC_START_WITH_TRAYICON", true);
            var startWithTrayIcon = widget as Check;
            if (startWithTrayIcon != null)
            {
                startWithTrayIcon.IsChecked = ConfigData.GetStartWithTrayIcon();
            }

            widget = this.Find(@"IDC_EXIT_WHEN_CLOSE", true);
            var exitWhenClose = widget as Check;
            if (exitWhenClose != null)
            {
                exitWhenClose.IsChecked = ConfigData.GetExitWhenClose();
            }
        }

        private void InitCommanding()
        {
            var widget = this.Find(@"IDC_SAVE_BROWSER", true);
            var savePath = widget as Hnc.Controls.Widgets.Button;
            if (savePath != null)
            {
                savePath.Commanding += savePath_Commanding;
            }

            widget = this.Find(@"IDC_SAVE_INIT", true);
            var initPath = widget as Hnc.Controls.Widgets.Button;
            if (initPath != null)
            {
                initPath.Commanding += initPath_Commanding;
            }

            widget = this.Find(@"IDC_Set", true);
            var set = widget as DialogButton;
            if (set != null)
            {
                set.Commanding += done_Commanding;
            }

            widget = this.Find(@"IDC_Reset", true);
            var reset = widget as DialogButton;
            if (reset != null)
            {
                reset.Commanding += reset_Commanding;
            }
        }

        /// <summary>
        /// Uses the Windows Forms folder picker with its new-folder button hidden. A cancelled pick
        /// leaves the edit unchanged, and a chosen folder is saved only when Set is pressed.
        /// </summary>
        private void savePath_Commanding(object sender, EventArgs e)
        {
            var dlg = new FolderBrowserDialog();
            dlg.ShowNewFolderButton = false;

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var widget = this.Find(@"IDC_SAVE_PATH", true);

                var savePath = widget as Edit;
                if (savePath != null)
                {
                    savePath.Text = dlg.SelectedPath;
                }
            }

        }

        /// <summary>
        /// Unlike the other buttons, this writes the default folder to the registry at once, so Set
        /// is not needed to keep it.
        /// </summary>
        private void initPath_Commanding(object sender, EventArgs e)
        {
            var widget = this.Find(@"IDC_SAVE_PATH", true);
            var savePath = widget as Edit;
            if (savePath != null)
            {
                savePath.Text = Utility.getDefaultFolder();
                ConfigData.SetSavePath(savePath.Text);
            }
        }

        /// <summary>
        /// Writes every field that was found, raises configChangeEvent with the Set button's own
        /// sender and arguments, and then closes.
        /// </summary>
        private void done_Commanding(object sender, EventArgs e)
        {
            var widget = this.Find(@"IDC_SAVE_PATH", true);
            var savePath = widget as Edit;
            if (savePath != null)
            {
                // An empty edit is not stored, because SetSavePath skips empty paths.
                ConfigData.SetSavePath(savePath.Text);
            }

            widget = this.Find(@"IDC_SAVE_NOTIFICATION", true);
            var saveNotification = widget as Check;
            if (saveNotification != null)
            {
                // A null IsChecked leaves the stored flag unchanged.
                if (saveNotification.IsChecked != null)
                {
                    ConfigData.SetSaveNotification((bool)saveNotification.IsChecked);
                }
            }

            widget = this.Find(@"IDC_START_WITH_TRAYICON", true);
            var startWithTrayIcon = widget as Check;
            if (startWithTrayIcon != null)
            {
                if (startWithTrayIcon.IsChecked != null)
                {
                    ConfigData.SetStartWithTrayIcon((bool)startWithTrayIcon.IsChecked);
                }
            }

            widget = this.Find(@"IDC_EXIT_WHEN_CLOSE", true);
            var exitWhenClose = widget as Check;
            if (exitWhenClose != null)
            {
                if (exitWhenClose.IsChecked != null)
                {
                    ConfigData.SetExitWhenClose((bool)exitWhenClose.IsChecked);
                }
            }

            if (configChangeEvent != null)
                    configChangeEvent(sender, e);
                // Close runs whether or not configChangeEvent has subscribers.
                Close();
        }

        /// <summary>
        /// Resets only the three check boxes to ConfigData's defaults. The save-folder edit is left
        /// as it is, and nothing is saved until Set.
        /// </summary>
        private void reset_Commanding(object sender, EventArgs e)
        {
            var widget = this.Find(@"IDC_SAVE_NOTIFICATION", true);
            var saveNotification = widget as Check;
            if (saveNotification != null)
            {
                saveNotification.IsChecked = ConfigData.GetSaveNotificationDefault();
            }

            widget = this.Find(@"IDC_START_WITH_TRAYICON", true);
            var startWithTrayIcon = widget as Check;
            if (startWithTrayIcon != null)
            {
                startWithTrayIcon.IsChecked = ConfigData.GetStartWithTrayIconDefault();
            }

            widget = this.Find(@"IDC_EXIT_WHEN_CLOSE", true);
            var exitWhenClose = widget as Check;
            if (exitWhenClose != null)
            {
                exitWhenClose.IsChecked = ConfigData.GetExitWhenCloseDefault();
            }
        }

        #endregion 
    }
}
