/*
 * Border subclass whose appearance comes wholly from the default style keyed to its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class LayoutBorder : Border
{
    static LayoutBorder()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutBorder),  new FrameworkPropertyMetadata(typeof(LayoutBorder)));
    }
}
