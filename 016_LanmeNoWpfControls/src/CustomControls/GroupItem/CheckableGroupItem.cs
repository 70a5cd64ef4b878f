/*
 * A menu item of a group of settings that the user ticks on and off (IsCheckable, IsChecked and the
 * Checked/Unchecked/Click events of MenuItem).
 */
using System.Windows.Controls;

namespace LanmeNo.Wpf.Controls.CustomControls.GroupItem
{
    public class CheckableGroupItem : MenuItem
    {
        public CheckableGroupItem()
        {
            IsCheckable = true;
        }
    }
}
