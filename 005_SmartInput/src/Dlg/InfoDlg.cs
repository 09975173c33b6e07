using System;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Hnc.Configuration;
using Hnc.Controls;
using Hnc.Controls.Native;
using Hnc.Controls.Views;
using Hnc.Controls.Widgets;

namespace SmartInput.Dlg
{
    internal class InfoDlg : Dialog
    {
        public event EventHandler closing;
        /// <summary>
        /// Set only after the base disposal finishes, so a second Dispose call does nothing.
        /// </summary>
        private bool disposed;

        public InfoDlg(Engine engine)
            : base(engine, "smartinput_about_dlg.xml")
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }
            // Subscriber cleanup runs only on an explicit dispose, not when disposing is false.
            if (disposing)
            {
                this.UnregisterEvent();
            }
            base.Dispose(disposing);
            this.disposed = true;
        }

        private void UnregisterEvent()
        {
            this.closing = null;
        }

        protected override void OnClosed()
        {
            // With no subscribers nothing is raised; subscribers get this dialog as sender and
            // null event data.
            if (this.closing != null)
            {
                this.closing(this, null);
            }
        }


        protected override void OnInitDialog()
        {
            // The base setup runs before any control is looked up or filled.
            base.OnInitDialog();

            this.InitDefaultValues();

            this.InitCommanding();
        }

        private void InitDefaultValues()
        {
            // Each lookup uses "as", so a control that is missing or of another type gives null
            // and its field is skipped.
            Hnc.Controls.Widgets.Label logo = this.Find("IDC_Logo", true) as Hnc.Controls.Widgets.Label;
            if (logo != null)
            {
                Icon icon = Utility.getIcon(Utility.ICON_INFO_SIZE);
                if (icon != null)
                {
                    // The icon's handle is read here, so the icon is disposed only after this
                    // conversion.
                    logo.Image = new Hnc.Controls.Image(this.Engine, Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()));

                    icon.Dispose();
                }
            }
            
            Hnc.Controls.Widgets.Label productID = this.Find("IDC_ProductID", true) as Hnc.Controls.Widgets.Label;
            if (productID != null)
            {
                string strCaption = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_ProductVersion");
                strCaption += " ";
                // If the file has no version, a null FileVersion concatenates as empty, leaving
                // the caption with a trailing space.
                strCaption += Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion;

                productID.Caption = strCaption;

            }

            Hnc.Controls.Widgets.Edit AppFolder = this.Find("IDC_AppFolder", true) as Hnc.Controls.Widgets.Edit;
            if (AppFolder != null)
            {
                AppFolder.Text = AppDomain.CurrentDomain.BaseDirectory;
            }

            Hnc.Controls.Widgets.Edit UserDataFolder = this.Find("IDC_UserDataFolder", true) as Hnc.Controls.Widgets.Edit;
            if (UserDataFolder != null)
            {
                UserDataFolder.Text = ConfigData.GetSavePath();
            }
            
            Hnc.Controls.Widgets.Edit copyrightInfo = this.Find("IDC_CopyrightInfo", true) as Hnc.Controls.Widgets.Edit;
            if (copyrightInfo != null)
            {
                string strCopyrightInfo = "";
                strCopyrightInfo = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_UseContractContents_Fullversion");
                strCopyrightInfo += Environment.NewLine;
                strCopyrightInfo += "Copyright 2017. Drameza Inc. All rights reserved."; 
                copyrightInfo.Text = strCopyrightInfo;
            }
        }
        
        private void InitCommanding()
        {
             Hnc.Controls.Widgets.DialogButton done = this.Find("IDC_Set", true) as Hnc.Controls.Widgets.DialogButton;
             if (done != null)
             {
                 // Pressing this button closes the dialog, which then raises closing through
                 // OnClosed.
                 done.Commanding += new EventHandler(done_Commanding);
             }
        }

        private void done_Commanding(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
