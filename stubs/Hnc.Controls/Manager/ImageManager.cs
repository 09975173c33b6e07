/*
 * Stand-in for Hnc.Controls.Manager.ImageManager of the frame library: images by file name from
 * the ux/Image folder, loaded once and kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Hnc.Controls.Manager
{
    public enum ImageCategory { DEFAULT }

    public partial class ImageManager
    {
        private readonly Engine engine;
        private readonly Dictionary<string, ImageSource> cache = new Dictionary<string, ImageSource>();

        public ImageManager(Engine engine)
        {
            this.engine = engine;
        }

        public Image GetImage(string name)
        {
            return GetImage(name, ImageCategory.DEFAULT);
        }

        /// <summary>An image whose file is missing has no source.</summary>
        public Image GetImage(string name, ImageCategory category)
        {
            ImageSource source;
            if (!cache.TryGetValue(name, out source))
            {
                string path = engine.PathManager.ImageDir + name;
                if (File.Exists(path))
                {
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = new Uri(path);
                    bitmap.EndInit();
                    bitmap.Freeze();
                    source = bitmap;
                }
                cache[name] = source;
            }
            return new Image(engine, source);
        }
    }
}
