/*
 * ContentControl subclass whose static constructor only keys its default style to this type.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class LayoutGrid : System.Windows.Controls.ContentControl
{
    static LayoutGrid()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutGrid),  new FrameworkPropertyMetadata(typeof(LayoutGrid)));
    }
}
