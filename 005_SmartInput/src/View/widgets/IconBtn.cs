/*
 * A button showing only an image (the view-mode buttons of the main window).
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SmartInput.View.widgets
{
    public class IconBtn : Button
    {
        private readonly Image image = new Image { Width = 16, Height = 16 };

        public IconBtn()
        {
            Content = image;
            Padding = new Thickness(3);
            Margin = new Thickness(1);
        }

        public ImageSource Image
        {
            get { return image.Source; }
            set { image.Source = value; }
        }
    }
}
