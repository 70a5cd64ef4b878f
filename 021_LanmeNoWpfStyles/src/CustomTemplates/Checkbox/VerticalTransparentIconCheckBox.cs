/*
 * Adds nothing to IconCheckBoxWithText but its own default style key, so the style keyed to this
 * type applies.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.Checkbox
{
    public class VerticalTransparentIconCheckBox : IconCheckBoxWithText
    {
        static VerticalTransparentIconCheckBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VerticalTransparentIconCheckBox), new FrameworkPropertyMetadata(typeof(VerticalTransparentIconCheckBox)));
        }
    }
}
