/*
 * Opens a tree configuration window once per key: while a window of that key is open, a new shower
 * reports WasAlreadyOpened and brings that window to the front instead. The caller attaches the
 * configuration manager, binds its current configuration and shows the Form. OK saves through the
 * manager and closes the window, Cancel closes it.
 */
using System;
using System.Windows;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Repository.Configuration;

namespace LanmeNo.CommonControls.UI.TreeConfiguration
{
    public class TMainWindow2Shower<T> where T : TreeWindowVM
    {
        public TMainWindow2Shower(string windowGuid, bool settingsVisibility = true)
        {
            if (TreeConfigMainWindow.SingletonInstance.TryGetValue(windowGuid, out TreeConfigMainWindow opened))
            {
                WasAlreadyOpened = true;
                Form = opened;
                opened.Activate();
                return;
            }

            Form = new TreeConfigMainWindow();
            TreeConfigMainWindow.SingletonInstance[windowGuid] = Form;
            Form.Closed += (sender, args) => TreeConfigMainWindow.SingletonInstance.Remove(windowGuid);
            Form.buttonOk.Click += ButtonOk_Click;
            Form.buttonCancel.Click += (sender, args) => Form.Close();
            if (!settingsVisibility)
                HideConfigurationControls();
        }

        public TreeConfigMainWindow Form { get; }

        public IConfigManagerVM<T> ConfigManager { get; set; }

        public bool WasAlreadyOpened { get; set; }

        public void HideTreeView()
        {
            Form.listBox.Visibility = Visibility.Collapsed;
            Form.grid.ColumnDefinitions[0].Width = new GridLength(0);
        }

        public void HideConfigurationControls()
        {
            Form.configurationControls.Visibility = Visibility.Collapsed;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            if (ConfigManager != null && !ConfigManager.SaveAndSetDefaultConfig())
                return;
            try
            {
                Form.DialogResult = true;
            }
            catch (InvalidOperationException)
            {
                // shown modeless
                Form.Close();
            }
        }
    }
}
