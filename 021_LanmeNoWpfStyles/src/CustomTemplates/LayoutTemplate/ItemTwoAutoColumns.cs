/*
 * ItemsControl subclass whose only purpose is to give a dedicated theme style its own default
 * style key.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ItemTwoAutoColumns : System.Windows.Controls.ItemsControl
{
    static ItemTwoAutoColumns()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemTwoAutoColumns),  new FrameworkPropertyMetadata(typeof(ItemTwoAutoColumns)));
    }
}
