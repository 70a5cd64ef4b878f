/*
 * Declares another ItemsControl subclass, distinct only as the key under which its default style
 * is found.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ItemTwoColumnsSecondary : System.Windows.Controls.ItemsControl
{
    static ItemTwoColumnsSecondary()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemTwoColumnsSecondary),  new FrameworkPropertyMetadata(typeof(ItemTwoColumnsSecondary)));
    }
}
