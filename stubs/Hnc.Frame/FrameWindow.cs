/*
 * Stand-in for Hnc.Frame.FrameWindow of the frame library: a frame of the program, shown in a WPF
 * window (FrameBase.FrameNativeWindow) whose content is the program's view. It passes on the
 * window's events, its window messages, and runs the actors of its shortcut keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using FrameBase;
using Hnc.Frame.PluginLoader;

namespace Hnc.Frame
{
    public delegate void FrameEventHandler(FrameWindow frame);

    public class FrameWindow
    {
        private readonly FrameManager manager;
        private readonly FrameNativeWindow window = new FrameNativeWindow();
        private readonly Dictionary<ShortCutMode, List<KeyValuePair<KeyGesture, string>>> shortCuts = new Dictionary<ShortCutMode, List<KeyValuePair<KeyGesture, string>>>();
        private bool hasResizeBorder = true;

        internal FrameWindow(FrameManager manager, FrameEventHandler closed, bool topmost, bool showInTaskbar, bool resizable)
        {
            this.manager = manager;
            window.Topmost = topmost;
            window.ShowInTaskbar = showInTaskbar;
            window.ResizeMode = resizable ? ResizeMode.CanResize : ResizeMode.CanMinimize;

            window.Loaded += (s, e) => { if (Loaded != null) Loaded(this); };
            window.Activated += (s, e) => { manager.Activated(this); if (Activated != null) Activated(this); };
            window.Closing += (s, e) => { if (Closing != null) Closing(this, e); };
            window.Closed += (s, e) =>
            {
                if (closed != null) closed(this);
                if (Closed != null) Closed(this);
                manager.Closed(this);
            };
            window.MouseDown += (s, e) => { if (MouseDown != null) MouseDown(this, e); };
            window.KeyDown += (s, e) => { if (KeyDown != null) KeyDown(this, e); };
            window.SourceInitialized += (s, e) => HwndSource.FromHwnd(new WindowInteropHelper(window).Handle).AddHook(WndProc);
        }

        public event FrameEventHandler Loaded;
        public event FrameEventHandler Activated;
        public event FrameEventHandler Closed;
        public event CancelEventHandler Closing;
        public event MouseButtonEventHandler MouseDown;
        public event KeyEventHandler KeyDown;
        public event HwndSourceHook WindowMessageProc;

        /// <summary>The program's view, shown as the window's content.</summary>
        public object View
        {
            get { return window.Content; }
            set { window.Content = value; }
        }

        public double Width
        {
            get { return window.Width; }
            set { window.Width = value; }
        }

        public double Height
        {
            get { return window.Height; }
            set { window.Height = value; }
        }

        /// <summary>Whether the frame draws a border to drag its size by.</summary>
        public bool HasResizeBorder
        {
            get { return hasResizeBorder; }
            set
            {
                hasResizeBorder = value;
                window.BorderThickness = new Thickness(value ? 4 : 0);
            }
        }

        /// <summary>Whether clicks on the frame's title area go to the window (drag) rather than to the view.</summary>
        public bool IsHitTestWindowChrome { get; set; }

        public WindowState GetWindowState()
        {
            return window.WindowState;
        }

        public void Maximize()
        {
            window.WindowState = WindowState.Maximized;
        }

        public void Minimize()
        {
            window.WindowState = WindowState.Minimized;
        }

        public void Normalize()
        {
            window.WindowState = WindowState.Normal;
        }

        public void Show()
        {
            window.Show();
        }

        public void Hide()
        {
            window.Hide();
        }

        public void Close()
        {
            window.Close();
        }

        public void Activate()
        {
            window.Activate();
        }

        public object GetNativeImpl()
        {
            return window;
        }

        /// <summary>
        /// Runs the actor of the key's shortcut in the mode (when run is true) and gives the key
        /// back; null where no shortcut matches.
        /// </summary>
        public Key? ProcessShortCut(KeyEventArgs e, ShortCutMode mode, bool run)
        {
            List<KeyValuePair<KeyGesture, string>> list;
            if (!shortCuts.TryGetValue(mode, out list))
                shortCuts[mode] = list = ActorLoader.LoadShortCuts(manager.Engine.ControlEngine.PathManager.DefaultAppUxXmlDir, mode);
            foreach (var shortCut in list)
            {
                if (!shortCut.Key.Matches(null, e))
                    continue;
                if (run)
                {
                    var actor = ActorLoader.Create(shortCut.Value);
                    if (actor == null)
                        return null;
                    actor.Run(new RunEventArgs(new KeyGestureConverter().ConvertToInvariantString(shortCut.Key)));
                    var disposable = actor as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
                return e.Key;
            }
            return null;
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            var proc = WindowMessageProc;
            return proc == null ? IntPtr.Zero : proc(hwnd, msg, wParam, lParam, ref handled);
        }
    }
}
