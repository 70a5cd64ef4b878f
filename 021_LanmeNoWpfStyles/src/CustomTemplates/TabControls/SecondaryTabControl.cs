/*
 * Adds nothing to MainTabControl and inherits its behaviour and default style key.
 */
using System.Windows.Controls;


namespace LanmeNo.Wpf.Styles.CustomTemplates.TabControls
{
    public class SecondaryTabControl : MainTabControl
    {
    }
}
