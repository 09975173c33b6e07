/*
 * Gets shell icons from SHGetFileInfo, which picks the icon handle by file name and extension. The
 * handle is copied into a frozen WPF BitmapSource and then destroyed, and any failure gives null.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvriLor
{
    /// <summary>파일의 셸 아이콘.</summary>
    public static class IconUtil
    {
        /// <summary>
        /// The field order and the 260- and 80-character Unicode buffers follow the Win32
        /// SHFILEINFO layout that SHGetFileInfo fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        private const uint SHGFI_ICON = 0x100;
        /// <summary>
        /// Zero, so a large icon is requested simply by leaving out SHGFI_SMALLICON.
        /// </summary>
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>작은(16x16) 아이콘. 없으면 null.</summary>
        public static ImageSource GetShellIcon(string path)
        {
            return GetIcon(path, SHGFI_SMALLICON);
        }

        /// <summary>큰(32x32) 아이콘. 없으면 null.</summary>
        public static ImageSource GetShellLargeIcon(string path)
        {
            return GetIcon(path, SHGFI_LARGEICON);
        }

        // 파일이 없어도 확장자로 아이콘을 찾는다.
        private static ImageSource GetIcon(string path, uint size)
        {
            try
            {
                var info = new SHFILEINFO();
                // SHGFI_USEFILEATTRIBUTES makes the shell use the given normal-file attribute
                // instead of reading the file; the return value is ignored, and hIcon is checked
                // instead.
                SHGetFileInfo(path, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | size);
                if (info.hIcon == IntPtr.Zero)
                {
                    return null;
                }
                try
                {
                    BitmapSource icon = Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    // Freezing makes the bitmap read-only and usable from threads other than the
                    // one that created it.
                    icon.Freeze();
                    return icon;
                }
                finally
                {
                    // Runs in finally, so the handle is released even when the conversion throws.
                    DestroyIcon(info.hIcon);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
