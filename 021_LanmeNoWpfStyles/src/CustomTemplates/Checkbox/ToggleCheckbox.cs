/*
 * CheckBox subclass that adds nothing and keeps CheckBox's default style key.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.Checkbox
{
    public class ToggleCheckbox : System.Windows.Controls.CheckBox
    {
        public ToggleCheckbox()
        {
            
        }
    }
}
