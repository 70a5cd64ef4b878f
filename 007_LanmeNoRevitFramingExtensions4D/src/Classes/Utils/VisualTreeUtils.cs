using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Walks the visual tree of a control shown in a window.
    /// </summary>
    public static class VisualTreeUtils
    {
        /// <summary>
        /// Every descendant of the given type, depth first, the nearest first.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                    yield return found;

                foreach (var descendant in FindVisualChildren<T>(child))
                    yield return descendant;
            }
        }
    }
}
