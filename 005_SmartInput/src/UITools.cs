/*
 * Static helpers that walk the WPF element tree. The ancestor searches climb from an element
 * through its parents, and the child search goes depth first down the visual tree. Each returns
 * the first element of type T, or null.
 */
using System.Windows;
using System.Windows.Media;

namespace SmartInput
{
    public static class UITools
    {
        /// <summary>
        /// The start element is tested first, so a T passed in is returned as it is.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject obj) where T : DependencyObject
        {
            while (obj != null)
            {
                var target = obj as T;
                if (target != null) return target;
                obj = VisualTreeHelper.GetParent(obj);
            }
            return null;
        }
        public static T FindLogicalAncestor<T>(DependencyObject obj) where T : DependencyObject
        {

            while (obj != null)
            {
                var target = obj as T;
                if (target != null)
                    return target;
                obj = LogicalTreeHelper.GetParent(obj);
            }
            return null;
        }
        /// <summary>
        /// The cast selects the DependencyObject overload, so this method does not call itself.
        /// </summary>
        public static T FindAncestor<T>(this UIElement obj) where T : UIElement
        {
            return FindAncestor<T>(obj as DependencyObject);
        }
        /// <summary>
        /// Tests each child, then its whole subtree, before the next sibling; obj itself is never
        /// tested.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }

                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }



    }
}
