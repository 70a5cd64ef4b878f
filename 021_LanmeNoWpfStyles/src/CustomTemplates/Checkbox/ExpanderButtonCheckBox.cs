/*
 * Adds no members to IconCheckBoxWithText. It only makes this type the default style key for style
 * lookup.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.Checkbox
{
    public class ExpanderButtonCheckBox : IconCheckBoxWithText
    {
        static ExpanderButtonCheckBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ExpanderButtonCheckBox), new FrameworkPropertyMetadata(typeof(ExpanderButtonCheckBox)));
        }
    }
}
