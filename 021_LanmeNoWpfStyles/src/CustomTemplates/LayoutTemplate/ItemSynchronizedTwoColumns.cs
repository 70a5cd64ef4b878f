/*
 * An ItemsControl subclass with no logic; its static constructor points default style resolution
 * at this type.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ItemSynchronizedTwoColumns : System.Windows.Controls.ItemsControl
{
    static ItemSynchronizedTwoColumns()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemSynchronizedTwoColumns),  new FrameworkPropertyMetadata(typeof(ItemSynchronizedTwoColumns)));
    }
}
