/*
 * Stand-in for Hnc.Controls.Widgets.Check of the frame library: a check box.
 */
using System.Windows.Controls;
using Hnc.Controls.Views;

namespace Hnc.Controls.Widgets
{
    public partial class Check : View
    {
        private readonly CheckBox box = new CheckBox();

        public Check(Engine engine, string id)
        {
            Engine = engine;
            ID = id;
            Element = box;
        }

        public string Caption { get; set; }

        public bool? IsChecked
        {
            get { return box.IsChecked; }
            set { box.IsChecked = value; }
        }

        protected internal override void UpdateElement()
        {
            base.UpdateElement();
            box.Content = Caption;
        }
    }
}
