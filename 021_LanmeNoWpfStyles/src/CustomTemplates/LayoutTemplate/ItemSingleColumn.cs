/*
 * Plain ItemsControl subclass whose static constructor ties its default style to this type, and
 * nothing more.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ItemSingleColumn : System.Windows.Controls.ItemsControl
{
    static ItemSingleColumn()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemSingleColumn),  new FrameworkPropertyMetadata(typeof(ItemSingleColumn)));
    }
}
