/*
 * Reads and writes the program's per-user settings in the registry under HKEY_CURRENT_USER. Each
 * static method opens its key, acts on it and returns. The window size and state and the save
 * folder live under the main key, while the save-notification, tray-start and exit-on-close flags
 * live under its settings subkey. Getters fall back to built-in defaults when the key or value is
 * missing, and setters create the key when needed. The *Default methods expose those defaults so
 * the config dialog can reset its check boxes.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Win32;
using System.Security.AccessControl;
using Hnc.Util;

namespace SmartInput
{
    public class ConfigData
    {
        private const string registryKey = @"Software\\Hnc\\SmartInput\\11.0";
        private const string settingKey = @"Software\\Hnc\\SmartInput\\11.0\settings";

        private const string windowPos = "WindowPos";
        private const string KEYNAME_SAVEPATH = "SavePath";
        private const string saveNotification = "SaveNotification";
        private const string startWithTrayIcon = "StartWithTrayIcon";
        private const string exitWhenClose = "ExitWhenClose";

        /// <summary>
        /// Defaults used when a flag has never been written: notifications on, start in the tray,
        /// and closing hides the window instead of exiting.
        /// </summary>
        private const bool SaveNotificationDefaultValue = true;
        private const bool StartWithTrayIconDefaultValue = true;
        private const bool ExitWhenCloseDefaultValue = false;

        // 윈도우 위치 정보
        public static double[] GetWindowPos()
        {
            var rsKey = Registry.CurrentUser.OpenSubKey(registryKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);

            if (rsKey != null)
            {
                // The value is a raw byte blob written by SetWindowPos. Every 8 bytes become one
                // double and any trailing remainder is dropped, so 24 bytes give three values and
                // 20 bytes give two.
                var bytes = rsKey.GetValue(windowPos, null) as byte[];
                if (bytes != null)
                {
                    return Enumerable.Range(0, bytes.Length / 8).Select(offset => BitConverter.ToDouble(bytes, offset * 8)).ToArray();
                }

            }
            // Returns null when the key or the value is missing, and App then uses its default
            // size.
            return null;
        }

        public static void SetWindowPos(double[] pos)
        {
            var rsKey = Registry.CurrentUser.OpenSubKey(registryKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
            if (rsKey == null)
            {
                rsKey = Registry.CurrentUser.CreateSubKey(registryKey);
            }
            // Each double becomes 8 bytes in BitConverter's machine byte order, so {1024, 600, 2}
            // is stored as 24 bytes.
            var bytes = pos.SelectMany((value) => BitConverter.GetBytes(value)).ToArray();
            rsKey.SetValue(windowPos, bytes);
            rsKey.Close();
        }

        // 미리보기 저장위치 정보
        public static string GetSavePath()
        {
            // When the main key is missing, the default folder is returned without being stored or
            // created.
            var rsKey = Registry.CurrentUser.OpenSubKey(registryKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);

            if (rsKey != null)
            {
                object storedPath = rsKey.GetValue(KEYNAME_SAVEPATH, null);
                string path = null;

                if (storedPath == null)
                {
                    // A missing value is filled with the default folder, which is returned as
                    // given, with no trailing separator added.
                    path = SetSavePath(Utility.getDefaultFolder());
                }
                else
                {
                    // Trailing separators are trimmed and exactly one is appended, so C:\Data and
                    // C:\Data\ both give C:\Data\.
                    path = (storedPath as string).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                }

                // The folder is created if it does not exist, so callers can write into the
                // returned path.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }

            return Utility.getDefaultFolder();
        }

        /// <summary>
        /// Returns its argument unchanged. A null or empty path is not written, although the key is
        /// still created.
        /// </summary>
        public static string SetSavePath(string path)
        {
            var rsKey = Registry.CurrentUser.OpenSubKey(registryKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
            if (rsKey == null)
            {
                rsKey = Registry.CurrentUser.CreateSubKey(registryKey);
            }

            if (!string.IsNullOrEmpty(path))
            {
                rsKey.SetValue(KEYNAME_SAVEPATH, path);
            }
            rsKey.Close();

            return path;
        }

        // 저장 완료 알림 정보
        public static bool GetSaveNotification()
        {
            var rsKey = Registry.CurrentUser.OpenSubKey(settingKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);

            if (rsKey != null)
            {
                var value = rsKey.GetValue(saveNotification);
                if (value != null)
                {
                    // Convert.ToBoolean turns the stored value back into a bool. SetValue stores a
                    // bool as the string True or False, which this conversion accepts.
                    return Convert.ToBoolean(value);
                }
            }
            return SaveNotificationDefaultValue;
        }

        public static bool GetSaveNotificationDefault()
        {
            return SaveNotificationDefaultValue;
        }

        public static void SetSaveNotification(bool value)
        {
            var rsKey = Registry.CurrentUser.OpenSubKey(settingKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
            if (rsKey == null)
            {
                rsKey = Registry.CurrentUser.CreateSubKey(settingKey);
            }
            rsKey.SetValue(saveNotification, value);
            rsKey.Close();
        }

        // 프로그램 시작 정보
        public static bool GetStartWithTrayIcon()
        {
            // App reads this both when it creates the window and when the window has loaded, to
            // decide on a tray start.
            var rsKey = Registry.CurrentUser.OpenSubKey(settingKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);

            if (rsKey != null)
            {
                var value = rsKey.GetValue(startWithTrayIcon);
                if (value != null)
                {
                    return Convert.ToBoolean(value);
                }
            }
            return StartWithTrayIconDefaultValue;
        }

        public static bool GetStartWithTrayIconDefault()
        {
            return StartWithTrayIconDefaultValue;
        }

        public static void SetStartWithTrayIcon(bool value)
        {
            var rsKey = Registry.CurrentUser.OpenSubKey(settingKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
            if (rsKey == null)
            {
                rsKey = Registry.CurrentUser.CreateSubKey(settingKey);
            }
            rsKey.SetValue(startWithTrayIcon, value);
            rsKey.Close();
        }

        // 종료 시 정보
        public static bool GetExitWhenClose()
        {
            // App's Closing handler reads this on every close; false means the window is hidden
            // instead of closed.
            var rsKey = Registry.CurrentUser.OpenSubKey(settingKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);

            if (rsKey != null)
            {
                var value = rsKey.GetValue(exitWhenClose);
                if (value != null)
                {
                    return Convert.ToBoolean(value);
                }
            }
            return ExitWhenCloseDefaultValue;
        }

        public static bool GetExitWhenCloseDefault()
        {
            return ExitWhenCloseDefaultValue;
        }

        public static void SetExitWhenClose(bool value)
        {
            var rsKey = Registry.CurrentUser.OpenSubKey(settingKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
            if (rsKey == null)
            {
                rsKey = Registry.CurrentUser.CreateSubKey(settingKey);
            }
            rsKey.SetValue(exitWhenClose, value);
            rsKey.Close();
        }
    }
}
