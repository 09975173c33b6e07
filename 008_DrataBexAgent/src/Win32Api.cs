/*
 * Reads the foreground window through user32: the name of the process that owns it and its title
 * bar text. Each method catches any exception, logs it at debug level and returns an empty string
 * instead.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace DrataBex.Agent
{
    /// <summary>
    /// The window the user works in, told to the phone when a function starts.
    /// Where user32 does not answer, the name and title are empty.
    /// </summary>
    public static class Win32Api
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        public static string GetFocusedWindowName()
        {
            try
            {
                uint processId;
                // The id of the process that owns the window; when no process has that id,
                // GetProcessById throws and the name comes back empty.
                GetWindowThreadProcessId(GetForegroundWindow(), out processId);
                return Process.GetProcessById((int)processId).ProcessName;
            }
            catch (Exception ex)
            {
                DrataBexEventLog.Debug("GetFocusedWindowName: " + ex.Message);
            }
            return string.Empty;
        }

        public static string GetActiveWindowTitle()
        {
            try
            {
                StringBuilder title = new StringBuilder(256);
                // The buffer holds 256 characters. GetWindowText returns the length it copied, so
                // zero, for a window without a title or a failed call, gives the empty string.
                if (GetWindowText(GetForegroundWindow(), title, title.Capacity) > 0)
                    return title.ToString();
            }
            catch (Exception ex)
            {
                DrataBexEventLog.Debug("GetActiveWindowTitle: " + ex.Message);
            }
            return string.Empty;
        }
    }
}
