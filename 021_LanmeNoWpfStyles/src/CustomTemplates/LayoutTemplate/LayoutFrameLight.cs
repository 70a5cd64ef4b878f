/*
 * Declares a Border subclass so that a separate theme style can be keyed to it by type.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class LayoutFrameLight : Border
{
    static LayoutFrameLight()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutFrameLight),  new FrameworkPropertyMetadata(typeof(LayoutFrameLight)));
    }
}
