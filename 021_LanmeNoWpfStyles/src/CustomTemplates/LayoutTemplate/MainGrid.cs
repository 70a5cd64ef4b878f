/*
 * Grid subclass that adds no layout logic; only its default style key is overridden.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class MainGrid : System.Windows.Controls.Grid
{
    static MainGrid()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(MainGrid),  new FrameworkPropertyMetadata(typeof(MainGrid)));
    }
}
