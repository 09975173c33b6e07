/*
 * Keeps the index of the file-list item the mouse last pressed (the item a context-menu command
 * such as rename works on). The item styles of the view resources set TrackIndex on every list
 * item. PageDown shows the last item, where a received file is added.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SmartInput.View
{
    public static class SelectionHelper
    {
        public static int selectedIndex = -1;

        public static readonly DependencyProperty TrackIndexProperty = DependencyProperty.RegisterAttached(
            "TrackIndex", typeof(bool), typeof(SelectionHelper), new PropertyMetadata(false, OnTrackIndexChanged));

        public static bool GetTrackIndex(DependencyObject obj)
        {
            return (bool)obj.GetValue(TrackIndexProperty);
        }

        public static void SetTrackIndex(DependencyObject obj, bool value)
        {
            obj.SetValue(TrackIndexProperty, value);
        }

        private static void OnTrackIndexChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var item = obj as ListViewItem;
            if (item == null)
                return;
            if ((bool)e.NewValue)
                item.PreviewMouseDown += item_PreviewMouseDown;
            else
                item.PreviewMouseDown -= item_PreviewMouseDown;
        }

        private static void item_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var item = (ListViewItem)sender;
            var list = ItemsControl.ItemsControlFromItemContainer(item);
            if (list != null)
                selectedIndex = list.ItemContainerGenerator.IndexFromContainer(item);
        }

        public static void PageDown(ListView listView)
        {
            if (listView.Items.Count > 0)
                listView.ScrollIntoView(listView.Items[listView.Items.Count - 1]);
        }
    }
}
