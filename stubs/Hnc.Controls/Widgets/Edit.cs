/*
 * Stand-in for Hnc.Controls.Widgets.Edit of the frame library: a text box.
 */
using System.Windows;
using System.Windows.Controls;
using Hnc.Controls.Views;

namespace Hnc.Controls.Widgets
{
    public partial class Edit : View
    {
        private readonly TextBox box;

        public Edit(Engine engine, string id, bool readOnly, bool multiline)
        {
            Engine = engine;
            ID = id;
            box = new TextBox { IsReadOnly = readOnly, AcceptsReturn = multiline, MinWidth = 60 };
            if (multiline)
            {
                box.TextWrapping = TextWrapping.Wrap;
                box.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            Element = box;
        }

        public string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }
    }
}
