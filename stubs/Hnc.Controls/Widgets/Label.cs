/*
 * Stand-in for Hnc.Controls.Widgets.Label of the frame library, as dialogs show it: a caption with
 * an optional image before it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Hnc.Controls.Widgets
{
    public partial class Label
    {
        private readonly System.Windows.Controls.Image picture = new System.Windows.Controls.Image { Stretch = System.Windows.Media.Stretch.None };
        private readonly TextBlock text = new TextBlock { VerticalAlignment = VerticalAlignment.Center };

        public Label(Engine engine, string id)
        {
            Engine = engine;
            ID = id;
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(picture);
            panel.Children.Add(text);
            Element = panel;
        }

        public Image Image { get; set; }

        protected internal override void UpdateElement()
        {
            base.UpdateElement();
            picture.Source = Image == null ? null : Image.Source;
            picture.Margin = new Thickness(0, 0, picture.Source == null ? 0 : 8, 0);
            text.Text = Caption;
        }
    }
}
