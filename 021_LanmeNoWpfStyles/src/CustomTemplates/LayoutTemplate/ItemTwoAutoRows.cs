/*
 * Only redirects default style lookup for this ItemsControl subclass to an entry keyed by its
 * type.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ItemTwoAutoRows : System.Windows.Controls.ItemsControl
{
    static ItemTwoAutoRows()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemTwoAutoRows),  new FrameworkPropertyMetadata(typeof(ItemTwoAutoRows)));
    }
}
