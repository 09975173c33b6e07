/*
 * Stand-in for Microsoft.WindowsAPICodePack.Shell (the Windows Shell's file objects; the package
 * is not served): a file's large thumbnail is the picture itself, scaled to 256 pixels wide, for
 * files the imaging decoders read, and the icon of the file's type for the others. A file object
 * holds no shell item, so disposing it has nothing to release.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class ShellFile : IDisposable
    {
        private ShellFile(string path)
        {
            Thumbnail = new ShellThumbnail(path);
        }

        public ShellThumbnail Thumbnail { get; private set; }

        public static ShellFile FromFilePath(string path)
        {
            return new ShellFile(path);
        }

        public void Dispose()
        {
        }
    }

    public class ShellThumbnail
    {
        private const int LargeSize = 256;
        private readonly string path;

        internal ShellThumbnail(string path)
        {
            this.path = path;
        }

        public BitmapSource LargeBitmapSource
        {
            get
            {
                try
                {
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.DecodePixelWidth = LargeSize;
                    bitmap.UriSource = new Uri(path);
                    bitmap.EndInit();
                    bitmap.Freeze();
                    return bitmap;
                }
                catch (Exception)
                {
                    // no decoder reads the file: the icon of its type
                }
                using (var icon = System.Drawing.Icon.ExtractAssociatedIcon(path))
                    return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(icon.Width, icon.Height));
            }
        }
    }
}
