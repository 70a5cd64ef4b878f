/*
 * A menu item of a group of settings that the user ticks on and off (IsCheckable, IsChecked and the
 * Checked/Unchecked/Click events of MenuItem). CheckChanged tells of every change of IsChecked; its
 * sender is the new value (a bool).
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Controls.CustomControls.GroupItem
{
    public class CheckableGroupItem : MenuItem
    {
        public CheckableGroupItem()
        {
            IsCheckable = true;
        }

        public event EventHandler CheckChanged;

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            CheckChanged?.Invoke(true, EventArgs.Empty);
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            CheckChanged?.Invoke(false, EventArgs.Empty);
        }
    }
}
