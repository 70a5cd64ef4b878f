/*
 * Reuses every IconCheckBoxWithText property and only registers its own default style key.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.Checkbox
{
    public class IconCheckBox : IconCheckBoxWithText
    {
        static IconCheckBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(IconCheckBox), new FrameworkPropertyMetadata(typeof(IconCheckBox)));
        }
    }
}
