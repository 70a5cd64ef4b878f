/*
 * Border subclass with no members besides overriding which default style key the theme uses.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class LayoutFrame : Border
{
    static LayoutFrame()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutFrame),  new FrameworkPropertyMetadata(typeof(LayoutFrame)));
    }
}
