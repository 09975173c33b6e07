/*
 * Stand-in for Hnc.Controls.Views.Dialog of the frame library: a modal dialog built from a dialog
 * file in the ux folder. The file lists rows of widgets:
 *   <Dialog caption="IDS_...">
 *     <Row [align="right"]><Label|Edit|Check|Button|DialogButton id="IDC_..." caption="IDS_..."
 *          [width=".."] [height=".."] [readonly="true"] [multiline="true"]/>...</Row>...
 *   </Dialog>
 * Captions are string IDs. OnInitDialog runs before the dialog shows, OnClosed after it closed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Hnc.Controls.Widgets;

namespace Hnc.Controls.Views
{
    public partial class Dialog : View
    {
        private readonly Window window;
        private readonly Dictionary<string, View> views = new Dictionary<string, View>();
        private bool closed;

        public Dialog(Engine engine, string dialogFile)
        {
            Engine = engine;
            ID = dialogFile;

            var root = XDocument.Load(engine.PathManager.DefaultAppUxXmlDir + dialogFile).Root;
            var body = new StackPanel { Margin = new Thickness(10) };
            foreach (var row in root.Elements("Row"))
            {
                var panel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 3, 0, 3) };
                if ((string)row.Attribute("align") == "right")
                    panel.HorizontalAlignment = HorizontalAlignment.Right;
                foreach (var item in row.Elements())
                {
                    var view = CreateView(item);
                    view.Element.Margin = new Thickness(3, 0, 3, 0);
                    view.Element.VerticalAlignment = VerticalAlignment.Center;
                    if (item.Attribute("width") != null)
                        view.Element.Width = (double)item.Attribute("width");
                    if (item.Attribute("height") != null)
                        view.Element.Height = (double)item.Attribute("height");
                    views[view.ID ?? "#" + views.Count] = view;
                    panel.Children.Add(view.Element);
                }
                body.Children.Add(panel);
            }

            window = new Window
            {
                Title = engine.StringManager.GetString((string)root.Attribute("caption") ?? ""),
                Content = body,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            window.Closed += window_Closed;
            Element = window;
        }

        private View CreateView(XElement item)
        {
            string id = (string)item.Attribute("id");
            string caption = item.Attribute("caption") == null ? null : Engine.StringManager.GetString((string)item.Attribute("caption"));
            switch (item.Name.LocalName)
            {
                case "Edit":
                    return new Edit(Engine, id, (bool?)item.Attribute("readonly") ?? false, (bool?)item.Attribute("multiline") ?? false);
                case "Check":
                    return new Check(Engine, id) { Caption = caption };
                case "Button":
                    return new Widgets.Button(Engine, id) { Caption = caption };
                case "DialogButton":
                    return new DialogButton(Engine, id) { Caption = caption };
                case "Label":
                    return new Widgets.Label(Engine, id) { Caption = caption };
                default:
                    throw new NotSupportedException(item.Name.LocalName);
            }
        }

        public bool IsActive
        {
            get { return window.IsActive; }
        }

        /// <summary>The widget with the ID, or null. Every widget of the dialog is searched, nested or not.</summary>
        public View Find(string id, bool recursive)
        {
            View view;
            return !id.StartsWith("#") && views.TryGetValue(id, out view) ? view : null;
        }

        public bool? ShowDialog()
        {
            OnInitDialog();
            var owner = Application.Current == null ? null : Application.Current.MainWindow;
            if (owner != null && owner != window && owner.IsVisible)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            foreach (var view in views.Values)
                view.UpdateElement();
            Engine.DlgManager.Add(this);
            return window.ShowDialog();
        }

        public void Close()
        {
            if (!closed)
                window.Close();
        }

        protected virtual void OnInitDialog()
        {
        }

        protected virtual void OnClosed()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
        }

        private void window_Closed(object sender, EventArgs e)
        {
            closed = true;
            Engine.DlgManager.Remove(this);
            OnClosed();
        }
    }
}
