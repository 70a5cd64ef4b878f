/*
 * An ItemsControl subclass whose only code makes the theme resolve its default style by this type.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ItemsControlContainer : System.Windows.Controls.ItemsControl
{
    static ItemsControlContainer()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemsControlContainer),  new FrameworkPropertyMetadata(typeof(ItemsControlContainer)));
    }
}
