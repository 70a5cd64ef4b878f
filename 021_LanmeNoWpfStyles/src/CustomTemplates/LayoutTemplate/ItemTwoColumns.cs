/*
 * ItemsControl subclass with no behavior of its own; all of its layout comes from the style keyed
 * to it.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ItemTwoColumns : System.Windows.Controls.ItemsControl
{
    static ItemTwoColumns()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemTwoColumns),  new FrameworkPropertyMetadata(typeof(ItemTwoColumns)));
    }
}
