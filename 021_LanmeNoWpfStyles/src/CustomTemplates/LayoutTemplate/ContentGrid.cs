/*
 * Grid subclass that changes nothing but the key its default style is resolved by.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ContentGrid : System.Windows.Controls.Grid
{
    static ContentGrid()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ContentGrid),  new FrameworkPropertyMetadata(typeof(ContentGrid)));
    }
}
