/*
 * A ContentControl subclass that exists purely to carry its own default style key.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class RootGrid : System.Windows.Controls.ContentControl
{
    static RootGrid()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(RootGrid),  new FrameworkPropertyMetadata(typeof(RootGrid)));
    }
}
