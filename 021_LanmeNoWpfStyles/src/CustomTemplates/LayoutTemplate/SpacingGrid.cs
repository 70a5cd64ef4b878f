/*
 * Declares a Grid subclass whose default style is looked up by this type rather than by Grid.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class SpacingGrid : System.Windows.Controls.Grid
{
    static SpacingGrid()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(SpacingGrid),  new FrameworkPropertyMetadata(typeof(SpacingGrid)));
    }
}
