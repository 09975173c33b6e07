/*
 * Stand-in for Hnc.Controls.Native.ImageImpl of the frame library (Hnc.Foundation.UI.dll): the
 * native element showing an image of the controls engine.
 */
using System;

namespace Hnc.Controls.Native
{
    public class ImageImpl : System.Windows.Controls.Image, IDisposable
    {
        private Hnc.Controls.Image image;

        public Hnc.Controls.Image Image
        {
            get { return image; }
            set
            {
                image = value;
                Source = value == null ? null : value.Source;
            }
        }

        public void Dispose()
        {
            Image = null;
        }
    }
}
