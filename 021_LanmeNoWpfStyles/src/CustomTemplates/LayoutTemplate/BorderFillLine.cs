/*
 * Declares a Border subclass that does nothing beyond pointing its default style lookup at its own
 * type.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class BorderFillLine : Border
{
    static BorderFillLine()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(BorderFillLine),  new FrameworkPropertyMetadata(typeof(BorderFillLine)));
    }
}
