/*
 * Declares an ItemsControl subclass whose single behavior is registering its own type as the
 * default style key.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ItemAutoAutoColumns : System.Windows.Controls.ItemsControl
{
    static ItemAutoAutoColumns()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemAutoAutoColumns),  new FrameworkPropertyMetadata(typeof(ItemAutoAutoColumns)));
    }
}
