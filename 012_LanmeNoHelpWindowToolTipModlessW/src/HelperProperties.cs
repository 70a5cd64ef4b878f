/*
 * Attached boolean that marks a control whose hover should show help. HelpWindowBase reads it when
 * scanning its visual tree, and it defaults to false, so only controls that set it take part.
 */
using System.Windows;

namespace LanmeNo.HelpWindow.ToolTipModlessWindow
{
    public static class HelperProperties
    {
        public static readonly DependencyProperty IsHelperKeyProperty =
            DependencyProperty.RegisterAttached("IsHelperKey", typeof(bool), typeof(HelperProperties),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static bool GetIsHelperKey(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsHelperKeyProperty);
        }

        public static void SetIsHelperKey(DependencyObject obj, bool value)
        {
            obj.SetValue(IsHelperKeyProperty, value);
        }
    }
}
