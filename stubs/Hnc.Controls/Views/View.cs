/*
 * Stand-in for Hnc.Controls.Views.View of the frame library: the base of the engine's widgets and
 * dialogs. A widget keeps what is set on it and is shown by one WPF element, which UpdateElement
 * brings up to date (a dialog does so for all its widgets before it shows).
 */
using System;
using System.Windows;

namespace Hnc.Controls.Views
{
    public partial class View : IDisposable
    {
        public Engine Engine { get; protected set; }
        public string ID { get; protected set; }
        public FrameworkElement Element { get; protected set; }

        protected internal virtual void UpdateElement()
        {
            Element.IsEnabled = IsEnabled;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
