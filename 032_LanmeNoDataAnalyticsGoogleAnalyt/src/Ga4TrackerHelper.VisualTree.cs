/*
 * The visual-tree walk that Ga4TrackerHelper.cs uses to name an event's source window and header.
 */
using System.Windows;
using System.Windows.Media;

namespace LanmeNo.DataAnalytics.GoogleAnalytics
{
    public partial class Ga4TrackerHelper
    {
        private static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && parent is not T)
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }
    }
}
