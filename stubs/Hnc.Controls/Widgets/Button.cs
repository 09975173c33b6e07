/*
 * Stand-in for Hnc.Controls.Widgets.Button and DialogButton of the frame library, as dialogs show
 * them: push buttons raising Commanding when pressed (a dialog button sits in the dialog's button
 * row).
 */
using System;
using System.Windows;

namespace Hnc.Controls.Widgets
{
    public partial class Button
    {
        public Button()
        {
        }

        public Button(Engine engine, string id)
        {
            Engine = engine;
            ID = id;
            var button = new System.Windows.Controls.Button { MinWidth = 75, Padding = new Thickness(8, 2, 8, 2) };
            button.Click += (s, e) => { if (Commanding != null) Commanding(this, EventArgs.Empty); };
            Element = button;
        }

        public event EventHandler Commanding;

        protected internal override void UpdateElement()
        {
            base.UpdateElement();
            ((System.Windows.Controls.Button)Element).Content = Caption;
        }
    }

    public partial class DialogButton : Button
    {
        public DialogButton(Engine engine, string id)
            : base(engine, id)
        {
        }
    }
}
