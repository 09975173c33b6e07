/*
 * Public entry point that owns an IDEPresentation and its WPF window, plus helper controls used by
 * that window. IDE creates its own WPF Application only when the process has none. The first time
 * Visible is set true, it creates the MainWindow and, if it owns the Application, runs it; that
 * call blocks until the Application shuts down. The Update methods forward to the presentation
 * only while the window is visible. ControlHostImpl repaints the hosted browser after resizes,
 * StatusbarPanelImpl acts as a bottom-right resize grip, and TitlebarConverterImpl passes an image
 * through a binding.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Data;
using CefSharp;
using CefSharp.WinForms;
using ValsaTia.Models.Js;
using ValsaTia.Util;

namespace ValsaTia
{
    partial class App : System.Windows.Application
    {
    }

    public class IDE
    {
        private App m_IDEApp = null;
        private IDEPresentation m_Presentation = null;

        public IDE(IIDEAdapter adapter)
        {
            m_Presentation = new IDEPresentation(adapter);
            if (System.Windows.Application.Current == null)
            {
                m_IDEApp = new App();
                // m_Presentation.Window is still null here. WPF sets Application.MainWindow to the
                // first window created afterwards, which is the window the Visible setter runs.
                m_IDEApp.MainWindow = m_Presentation.Window;
            }
        }

        public bool Visible
        {
            get
            {
                // Reports Visibility only; a window that was never created counts as hidden.
                bool isVisible = false;
                if (null != m_Presentation.Window)
                    isVisible = m_Presentation.Window.Visibility == Visibility.Visible;
                return isVisible;
            }
            set
            {
                if (value)
                {
                    if (null == m_Presentation.Window)
                        m_Presentation.Window = new MainWindow(m_Presentation);
                    if (null == m_IDEApp)
                        m_Presentation.ShowIDE();
                    else
                    {
                        // the editor's own application runs once; later calls only show the window
                        App app = m_IDEApp;
                        m_IDEApp = null;
                        m_Presentation.ShowIDE();
                        // Run blocks the caller until the application exits; m_IDEApp is cleared
                        // before it, so a Visible set made while it runs takes the plain ShowIDE
                        // path.
                        app.Run(app.MainWindow);
                    }
                }
                else
                {
                    // Hiding keeps the window and the page alive for the next show.
                    m_Presentation.HideIDE();
                }
            }
        }

        public void UpdateWindow()
        {
            // Changes made while the window is hidden are not queued; the next show sends fresh
            // appinfo instead.
            if (m_Presentation != null && m_Presentation.Window != null && m_Presentation.Window.Visibility == Visibility.Visible)
            {
                m_Presentation.UpdateWindow();
            }
        }

        public void UpdateContents(String projectName, String moduleName)
        {
            if (m_Presentation != null && m_Presentation.Window != null && m_Presentation.Window.Visibility == Visibility.Visible)
            {
                m_Presentation.UpdateContents(projectName, moduleName);
            }
        }

        public void UpdateSelectedItem(String projectName, String moduleName)
        {
            if (m_Presentation != null && m_Presentation.Window != null && m_Presentation.Window.Visibility == Visibility.Visible)
            {
                m_Presentation.UpdateSelectedItem(projectName, moduleName);
            }
        }

        public void UpdateReferenceObjects(String infos)
        {
            if (m_Presentation != null && m_Presentation.Window != null && m_Presentation.Window.Visibility == Visibility.Visible)
            {
                m_Presentation.UpdateReferenceObjects(infos);
            }
        }

        public void ShowHighlightInfo(String errorInfo)
        {
            if (m_Presentation != null && m_Presentation.Window != null && m_Presentation.Window.Visibility == Visibility.Visible)
            {
                m_Presentation.ShowHighlightInfo(errorInfo);
            }
        }
    }

    /// <summary>
    /// Hosts the WinForms browser inside WPF and repaints it after size changes.
    /// </summary>
    public class ControlHostImpl : WindowsFormsHost
    {
        public ChromiumWebBrowser CefBrowser { get; set; }
        private bool IsNeedUpdate { get; set; }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            // The handlers live only while the native window exists; the static Rendering event
            // would otherwise keep this host referenced after DestroyWindowCore.
            SizeChanged += ControlHostImpl_SizeChanged;
            CompositionTarget.Rendering += CompositionTarget_Rendering;
            return base.BuildWindowCore(hwndParent);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            SizeChanged -= ControlHostImpl_SizeChanged;
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
            base.DestroyWindowCore(hwnd);
        }

        private void ControlHostImpl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            IsNeedUpdate = true;
        }

        /// <summary>
        /// Runs once per WPF frame, so several SizeChanged events in one frame cause a single
        /// Invalidate.
        /// </summary>
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            if (IsNeedUpdate)
            {
                if (CefBrowser != null)
                {
                    CefBrowser.Invalidate(true);
                }
                IsNeedUpdate = false;
            }
        }
    }

    /// <summary>
    /// Small transparent panel in the bottom-right corner that acts as the window's resize grip.
    /// </summary>
    public class StatusbarPanelImpl : System.Windows.Forms.Panel
    {
        private const int WS_EX_TRANSPARENT = 0x20;
        private const int WM_NCHITTEST = 0x84;
        private const int WM_MOUSEMOVE = 0x200;
        private const int HTBOTTOMRIGHT = 17;
        public Window MainWindow { get; set; }

        public StatusbarPanelImpl()
        {
            BackColor = System.Drawing.Color.Transparent;
            Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Location = new System.Drawing.Point(984, 654);
            Size = new System.Drawing.Size(14, 14);
        }

        protected override CreateParams CreateParams
        {
            [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TRANSPARENT;
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (var brush = new System.Drawing.SolidBrush(BackColor))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Except when the window is maximized, hit tests answer HTBOTTOMRIGHT, so Windows
            // treats the panel as the bottom-right sizing border. Mouse moves get the same result
            // and are not passed on to the base handler.
            if (MainWindow != null && MainWindow.WindowState != WindowState.Maximized)
            {
                int msg = m.Msg;
                if (msg == WM_NCHITTEST || msg == WM_MOUSEMOVE)
                {
                    m.Result = (IntPtr)HTBOTTOMRIGHT;
                    return;
                }
            }
            base.WndProc(ref m);
        }
    }

    [ValueConversion(typeof(ImageSource), typeof(System.Windows.Media.Imaging.BitmapSource))]
    public class TitlebarConverterImpl : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null gives UnsetValue so the binding falls back; a non-null value that isn't a
            // BitmapSource makes the cast throw.
            if (value == null)
                return DependencyProperty.UnsetValue;

            return (System.Windows.Media.Imaging.BitmapSource)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding.DoNothing leaves the source unchanged, so the binding works in one direction
            // only.
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
