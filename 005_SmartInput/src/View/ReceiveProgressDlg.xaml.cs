/*
 * A borderless progress window shown near the bottom-right of the primary screen while files are
 * received from a device. The constructor only stores the total size, device name and first file
 * name, because the labels exist only once the template is applied. OnApplyTemplate then finds
 * each named template part, fills captions and writes the stored values. UpdateProgress and
 * UpdateFileName write to the fields OnApplyTemplate set.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using SmartInput.Common;
using Hnc.Controls.Message;
using Hnc.Controls.Views;
using Hnc.Controls.Manager;
using Hnc.Controls;
using HCommon.Util;
using Screen = System.Windows.Forms.Screen;

namespace SmartInput.View
{
    /// <summary>
    /// Interaction logic for ReceiveProgressDlg.xaml
    /// </summary>
    public partial class ReceiveProgressDlg : Window
    {
        /// <summary>
        /// Template parts looked up by name in OnApplyTemplate, not XAML-generated fields.
        /// </summary>
        private TextBlock title;
        private ProgressBar progressbar;
        private Hnc.Controls.Native.ImageImpl phoneImage;
        private Label connectDevice;
        private Label transferTitle;
        private Label receiveFile;
        private Label receiveFileCount;
        private Label totalFile;
        private Label progressPercent;
        private Label deviceName;
        private Label estimatedTime;
        private Label estimatedTimeValue;
        private Label fileName;
        private Label fileNameValue;
        private String connectedDeviceName;
        private long totalSize;
        private String initialFileName;

        /// <summary>
        /// Set once Dispose has run, so a second call does nothing.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Left and Top come from the primary screen bounds. On 1920x1080 the window opens at
        /// (1535, 862). The owner is the current frame's native window.
        /// </summary>
        public ReceiveProgressDlg(long totalSize, String deviceName, String fileName)
        {
            this.totalSize = totalSize;
            this.connectedDeviceName = deviceName;
            this.initialFileName = fileName;

            Left = Screen.PrimaryScreen.Bounds.Width - 385;
            Top = Screen.PrimaryScreen.Bounds.Height - 218;

            WindowStyle = WindowStyle.None;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Owner = App.FrameManager.CurrentFrame.GetNativeImpl() as Window;

            InitializeComponent();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// With disposing true, releases the phone image and its bitmap and drops references to the
        /// template parts.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                if (phoneImage != null)
                {
                    if (phoneImage.Image != null)
                        phoneImage.Image.Dispose();

                    phoneImage.Dispose();
                    phoneImage = null;
                }

                title = null;
                progressbar = null;
                connectDevice = null;
                transferTitle = null;
                receiveFile = null;
                receiveFileCount = null;
                progressPercent = null;
                deviceName = null;
            }

            disposed = true;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            title = this.GetTemplateChild("title") as TextBlock;
            title.Text = SmartInput.App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_AppName", false);

            phoneImage = this.GetTemplateChild("phone_image") as Hnc.Controls.Native.ImageImpl;
            phoneImage.Image = SmartInput.App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("dialog_mobile.png", ImageCategory.DEFAULT);

            transferTitle = this.GetTemplateChild("fileTransferTitle") as Label;
            transferTitle.Content = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_TRANSFER_TITLE", false);

            connectDevice = this.GetTemplateChild("connectDevice") as Label;
            connectDevice.Content = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_ConnectDevice", false);

            receiveFile = this.GetTemplateChild("receiveFile") as Label;
            receiveFile.Content = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_ReceiveFile", false);

            estimatedTime = this.GetTemplateChild("estimatedTime") as Label;
            estimatedTime.Content = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_EstimatedTime", false);

            fileName = this.GetTemplateChild("fileName") as Label;
            fileName.Content = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_FileName", false);

            receiveFileCount = this.GetTemplateChild("receiveFileCount") as Label;
            totalFile = this.GetTemplateChild("totalFile") as Label;

            // The bar runs from 0 to 100 percent. UpdateProgress scales the received amount into
            // that range.
            progressbar = this.GetTemplateChild("progressbar") as ProgressBar;
            if (progressbar != null)
            {
                progressbar.Value = 0;
                progressbar.Minimum = 0;
                progressbar.Maximum = 100;
            }

            progressPercent = this.GetTemplateChild("progressbarPercent") as Label;
            progressPercent.Content = "0%";

            deviceName = this.GetTemplateChild("deviceName") as Label;
            deviceName.Content = connectedDeviceName;

            estimatedTimeValue = this.GetTemplateChild("estimatedTimeValue") as Label;

            fileNameValue = this.GetTemplateChild("fileNameValue") as Label;
            fileNameValue.Content = this.initialFileName;
        }

        /// <summary>
        /// Percent is value * 100 / totalSize in double. For example, 256 of 1024 gives 25 and
        /// "25%", while 1 of 3 shows "33%" after the int cast truncates. In the one-file case the
        /// count label shows 0 and the total shows "/1" plus the localized file word. Otherwise
        /// value and totalSize are shown as count and total.
        /// </summary>
        public void UpdateProgress(long value, bool isOneFile, String estimatedTime)
        {
            if (progressbar != null)
            {
                progressbar.Value = value * 100d / totalSize;
                progressPercent.Content = (int)(value * 100d / totalSize) + "%";
            }

            if (isOneFile)
            {
                receiveFileCount.Content = 0;
                totalFile.Content = "/" + 1 + App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_File", false);
            }
            else
            {
                receiveFileCount.Content = value;
                totalFile.Content = "/" + totalSize + App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_File", false);
            }

            estimatedTimeValue.Content = estimatedTime;
        }

        /// <summary>
        /// Replaces the file name set from the constructor's initial value.
        /// </summary>
        public void UpdateFileName(String name)
        {
            fileNameValue.Content = name;
        }
    }
}
