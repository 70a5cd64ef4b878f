/*
 * Attached string that gives a help name to controls without a Name. HelpWindowBase removes its
 * spaces to build the help key, and it defaults to an empty string.
 */
using System.Windows;

namespace LanmeNo.HelpWindow.ToolTipModlessWindow
{
    public static class NameProperties
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached("NameProperty", typeof(string), typeof(NameProperties),
                new FrameworkPropertyMetadata(string.Empty,
                    FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static string GetNameProperty(DependencyObject obj)
        {
            return (string)obj.GetValue(NameProperty);
        }

        public static void SetNameProperty(DependencyObject obj, string value)
        {
            obj.SetValue(NameProperty, value);
        }
    }
}
