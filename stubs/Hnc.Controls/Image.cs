/*
 * Stand-in for Hnc.Controls.Image of the frame library: an image of the controls engine, wrapping
 * the WPF image source that widgets show.
 */
using System;
using System.Windows.Media;

namespace Hnc.Controls
{
    public partial class Image : IDisposable
    {
        public Image(Engine engine, ImageSource source)
        {
            Engine = engine;
            Source = source;
        }

        public Engine Engine { get; private set; }
        public ImageSource Source { get; private set; }

        public void Dispose()
        {
            Source = null;
        }
    }
}
