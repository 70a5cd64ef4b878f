/*
 * Another Border subclass, differing from a plain Border only in the type its default style is
 * keyed by.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class LayoutBorderMain : Border
{
    static LayoutBorderMain()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutBorderMain),  new FrameworkPropertyMetadata(typeof(LayoutBorderMain)));
    }
}
