/*
 * Stand-in for Hnc.Controls.Native.ButtonImpl of the frame library (Hnc.Foundation.UI.dll): the
 * native button of a menu, with caption and image, raising Commanding when clicked.
 */
using System;
using System.Windows.Controls;

namespace Hnc.Controls.Native
{
    public class ButtonImpl : MenuItem, IDisposable
    {
        private Hnc.Controls.Image image;

        public ButtonImpl()
        {
            Click += (s, e) => { if (Commanding != null) Commanding(this, EventArgs.Empty); };
        }

        public event EventHandler Commanding;

        /// <summary>The caption; "_" marks the access key.</summary>
        public string RenderCaption
        {
            get { return Header as string; }
            set { Header = value; }
        }

        public Hnc.Controls.Image Image
        {
            get { return image; }
            set
            {
                image = value;
                Icon = value == null || value.Source == null ? null : new System.Windows.Controls.Image { Source = value.Source, Width = 16, Height = 16 };
            }
        }

        public void Dispose()
        {
            Commanding = null;
            Image = null;
        }
    }
}
