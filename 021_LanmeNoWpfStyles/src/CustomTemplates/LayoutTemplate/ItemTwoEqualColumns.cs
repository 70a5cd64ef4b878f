/*
 * Adds no members to ItemsControl; overriding the default style key lets a theme style target this
 * type alone.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ItemTwoEqualColumns : System.Windows.Controls.ItemsControl
{
    static ItemTwoEqualColumns()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemTwoEqualColumns),  new FrameworkPropertyMetadata(typeof(ItemTwoEqualColumns)));
    }
}
