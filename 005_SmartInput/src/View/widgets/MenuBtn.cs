/*
 * A button of the main window's menu bar: image, text and, for a button that opens a menu, a small
 * arrow after the text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SmartInput.View.widgets
{
    /// <summary>
    /// The constructor fills Content with its own panel, so assigning Content later would drop the
    /// image, text and arrow.
    /// </summary>
    public class MenuBtn : Button
    {
        private readonly Image image = new Image { Width = 16, Height = 16, Margin = new Thickness(0, 0, 4, 0) };
        private readonly TextBlock text = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
        /// <summary>
        /// A filled downward triangle 8 units wide and 4 high; it is Collapsed by default, so it
        /// takes no room until HasExpander is set.
        /// </summary>
        private readonly Path expander = new Path
        {
            Data = Geometry.Parse("M 0 0 L 4 4 L 8 0 Z"),
            Fill = Brushes.Gray,
            Margin = new Thickness(4, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Visibility = Visibility.Collapsed
        };

        public MenuBtn()
        {
            // Children are laid out image, text, then arrow; the image's right margin and the
            // arrow's left margin each put 4 units between them and the text.
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(image);
            panel.Children.Add(text);
            panel.Children.Add(expander);
            Content = panel;
            Padding = new Thickness(6, 3, 6, 3);
            Margin = new Thickness(2);
        }

        public ImageSource Image
        {
            get { return image.Source; }
            set { image.Source = value; }
        }

        public string Text
        {
            get { return text.Text; }
            set { text.Text = value; }
        }

        public bool HasExpander
        {
            // True only while Visible; this class sets only Visible or Collapsed.
            get { return expander.Visibility == Visibility.Visible; }
            set { expander.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
    }
}
