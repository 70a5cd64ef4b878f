/*
 * Connects the settings window's combo box and menu commands to the nailing settings repository.
 * The constructor fills the combo box with the saved sets, selects the stored default and wires
 * Save, Save As, Rename, Delete and selection changes. Each command persists or deletes a set,
 * sets DefaultConfigName to the set that should be selected, and calls Reload, which rereads the
 * folder and rebinds the list. The _refresh flag lets Reload change the selection without
 * rebinding the window. PersistDefault writes the current selection back as the stored default.
 */
using LanmeNo.Utilities;
using System.Windows;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Configuration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LanmeNo.CommonControls.UI.GetValueViews;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public class ConfigManagerCncNailingSettings : ConfigManagerBase, IConfigManagerVM<CncNailingConfigurationTreeWindowVM>
    {
        /// <summary>
        /// Shared by every command, so a Reload here updates the same cache the constructor filled.
        /// </summary>
        private CncNailingSettingsConfigurationRepository _repository;
        /// <summary>
        /// While false, ComboBox_SelectionChanged skips rebinding. Reload sets it around
        /// programmatic selection changes and always sets it back to true.
        /// </summary>
        private bool _refresh = true;

        private bool _saveFailed;

        public ConfigManagerCncNailingSettings(TreeConfigMainWindow form, Document doc)
            : base(doc, form)
        {
            PathToConfigs = CncNailingConfigurationVM.GetPath();
            _repository = new CncNailingSettingsConfigurationRepository(PathToConfigs);
            var configs = _repository.GetConfigBaseInfo();
            // Takes the stored default name so Reload can reselect it.
            DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
            CbConfigs = Window.cbConfigsA;

            Window.TreeConfigSaveAsMenuItem.Click += this.btSaveAsA_Click;
            Window.TreeConfigDeleteMenuItem.Click += this.btDelete_Click;
            Window.TreeConfigRenameMenuItem.Click += this.btRename_Click;
            Window.btSaveA.Click += this.btSave_Click;
            CbConfigs.SelectionChanged += this.ComboBox_SelectionChanged;

            // An empty folder gets a placeholder set that is persisted with the argument
            // "SelectConfiguration" and added to the list, so the combo box is never empty.
            if (_repository.Configurations.Count() == 0)
            {
                CncNailingConfigurationVM cncConfigFrameBaseInfo = new CncNailingConfigurationVM();
                cncConfigFrameBaseInfo.ConfigurationName = "-- Select Configuration --";
                cncConfigFrameBaseInfo.Persist("SelectConfiguration");
                configs.Add(cncConfigFrameBaseInfo);
            }
            CbConfigs.ItemsSource = configs;
            CbConfigs.DisplayMemberPath = "ConfigurationName";
            // When the folder was empty this is null, because the placeholder is not in the
            // repository cache. The single-item check below then selects the placeholder.
            var defaultFrameConfigItem = _repository.GetDefaultConfig();


            if (defaultFrameConfigItem != null && defaultFrameConfigItem.Item != null)
            {
                CbConfigs.SelectedItem = defaultFrameConfigItem.Item;
            }

            if (CbConfigs.Items != null && CbConfigs.Items.Count == 1)
            {
                CbConfigs.SelectedIndex = 0;
            }
            RefreshControls();
        }

        /// <summary>
        /// Asks for a new name, with the current name or a suggested name as the starting text. An
        /// accepted name must pass the file-name check and must not equal the placeholder text.
        /// </summary>
        public void btSaveAsA_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                string configurationNamerefVariable = null;
                CncNailingConfigurationVM cncConfigBaseInfo = CbConfigs.SelectedItem as CncNailingConfigurationVM;
                if (cncConfigBaseInfo != null)
                {
                    GetValue getValue = new GetValue(false);
                    getValue.Title = this.Window.TreeConfigSaveAsMenuItem.Content.ToString();
                    getValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                    if (cncConfigBaseInfo.ConfigurationName != "-- Select Configuration --")
                    {
                        getValue.tbValue.Text = cncConfigBaseInfo.ConfigurationName;
                    }
                    else
                    {
                        getValue.tbValue.Text = "Sheathing Configuration";
                    }

                    getValue.Owner = Window;
                    getValue.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    if (getValue.ShowDialog() == true)
                    {
                        configurationNamerefVariable = getValue.tbValue.Text;
                        if (FileNameUtils.IsFileNameValid(configurationNamerefVariable, true) && configurationNamerefVariable != "-- Select Configuration --")
                        {
                            // The selected set is persisted under the entered name and then read
                            // back by that name. The copy gets the name, a fresh GUID and the
                            // non-predefined flag before it is persisted again. Lookups by GUID
                            // use First, so a copy that kept the original GUID would resolve to
                            // the original.
                            cncConfigBaseInfo.Persist(configurationNamerefVariable);

                            var saveAs = CncNailingConfigurationVM.Get(configurationNamerefVariable);
                            if (saveAs != null)
                            {
                                saveAs.ConfigurationName = configurationNamerefVariable;
                                saveAs.GUID = Guid.NewGuid().ToString();
                                saveAs.IsPedefinedConfig = false;
                                saveAs.Persist("");
                            }
                            // Makes Reload select the new copy and rebind the window to it.
                            DefaultConfigName = configurationNamerefVariable;
                            Reload();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _saveFailed = true;
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// DefaultConfigName is left as it is, so Reload falls back to index 0 when the deleted set
        /// was the selected one.
        /// </summary>
        public void btDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                CncNailingConfigurationVM cncConfigBaseInfo = CbConfigs.SelectedItem as CncNailingConfigurationVM;
                if (cncConfigBaseInfo != null)
                {
                    DeleteFile(cncConfigBaseInfo.ConfigurationName);
                    Reload();
                }
            }
            catch { }
        }

        /// <summary>
        /// Persists the set under the new name, then deletes the file of the old name and selects
        /// the set.
        /// </summary>
        private void btRename_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CncNailingConfigurationVM cncConfigBaseInfo = CbConfigs.SelectedItem as CncNailingConfigurationVM;
            if (cncConfigBaseInfo != null)
            {
                string configurationNamerefVariable = null;
                GetValue getValue = new GetValue(false);
                getValue.Title = this.Window.TreeConfigRenameMenuItem.Content.ToString();
                getValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                getValue.tbValue.Text = cncConfigBaseInfo.ConfigurationName;
                getValue.Owner = Window;
                getValue.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

                if (getValue.ShowDialog() == true)
                {
                    configurationNamerefVariable = getValue.tbValue.Text;
                    if (FileNameUtils.IsFileNameValid(configurationNamerefVariable, true) && configurationNamerefVariable != "-- Select Configuration --")
                    {
                        var oldName = cncConfigBaseInfo.ConfigurationName;
                        cncConfigBaseInfo.ConfigurationName = configurationNamerefVariable;
                        cncConfigBaseInfo.Persist("");
                        if (!string.Equals(oldName, configurationNamerefVariable, StringComparison.OrdinalIgnoreCase))
                            DeleteFile(oldName);
                        DefaultConfigName = configurationNamerefVariable;
                        Reload(false);
                    }
                }

            }
        }

        /// <summary>
        /// The placeholder can't be saved under its own name, so saving it opens the Save As dialog
        /// instead.
        /// </summary>
        public void btSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _saveFailed = false;
            try
            {
                CncNailingConfigurationVM cncConfigBaseInfo = CbConfigs.SelectedItem as CncNailingConfigurationVM;
                if (cncConfigBaseInfo != null)
                {
                    if (cncConfigBaseInfo.ConfigurationName != "-- Select Configuration --")
                    {
                        cncConfigBaseInfo.Persist("");

                    }
                    else
                    {
                        btSaveAsA_Click(sender, e);
                    }

                }
            }
            catch (Exception ex)
            {
                _saveFailed = true;
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Rereads the folder and rebinds the combo box. With refreshForm false, the selection
        /// changes here don't trigger the handler and the window controls are not rebound.
        /// </summary>
        public void Reload(bool refreshForm = true)
        {
            try
            {
                _repository.ReLoad();
                System.Collections.Generic.List<CncNailingConfigurationVM> configs = _repository.GetConfigBaseInfo();
                // In this path the placeholder is only added to the list and is not persisted,
                // unlike in the constructor.
                if (_repository.Configurations.Count() == 0)
                {
                    CncNailingConfigurationVM cncConfigFrameBaseInfo = new CncNailingConfigurationVM();
                    cncConfigFrameBaseInfo.ConfigurationName = "-- Select Configuration --";

                    configs.Add(cncConfigFrameBaseInfo);
                }
                _refresh = refreshForm;
                CbConfigs.ItemsSource = configs;
                _refresh = true;
                CbConfigs.DisplayMemberPath = "ConfigurationName";
                try
                {

                    // When DefaultConfigName names no listed set, the first item is selected with
                    // _refresh still true, so the handler rebinds the window even when refreshForm
                    // is false.
                    if (!string.IsNullOrWhiteSpace(DefaultConfigName))
                    {
                        CncNailingConfigurationVM defaultFrameConfigItem = configs.Find(x => x.ConfigurationName == DefaultConfigName);
                        if (defaultFrameConfigItem != null)
                        {
                            _refresh = refreshForm;
                            CbConfigs.SelectedItem = defaultFrameConfigItem;
                            _refresh = true;
                        }
                        else if (CbConfigs.Items.Count > 0)
                        {
                            CbConfigs.SelectedIndex = 0;
                        }
                    }
                }
                catch { }

                if (refreshForm)
                {
                    RefreshControls();
                }

            }
            catch { }
        }

        /// <summary>
        /// Rebinds the window to the selected set and turns off Delete for predefined sets.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                Window.BindCurrentConfig((TreeWindowVM)GetCurentConfigVM());
                CncNailingConfigurationVM cncConfigBaseInfo = CbConfigs.SelectedItem as CncNailingConfigurationVM;
                if (cncConfigBaseInfo != null && cncConfigBaseInfo.IsPedefinedConfig)
                {
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                }
                else
                {
                    Window.TreeConfigDeleteMenuItem.IsEnabled = true;
                }
            }
            catch { }
        }
        /// <summary>
        /// Never returns null; with nothing selected, callers get a new empty set.
        /// </summary>
        public CncNailingConfigurationVM GetCurentConfig()
        {
            try
            {
                CncNailingConfigurationVM cncConfigBaseInfo = CbConfigs.SelectedItem as CncNailingConfigurationVM;
                if (cncConfigBaseInfo != null)
                {
                    return cncConfigBaseInfo;
                }
            }
            catch { }
            return new CncNailingConfigurationVM();
        }
        /// <summary>
        /// Rebinds through RefreshControls, which binds the current set again itself.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_refresh)
                {
                    Window.BindCurrentConfig((TreeWindowVM)GetCurentConfigVM());
                    RefreshControls();
                }
            }
            catch { }
        }
        /// <summary>
        /// Stores the selected set's name as the default, so the repository's default lookups pick
        /// it on the next load.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch { }
        }
        public CncNailingConfigurationTreeWindowVM GetCurentConfigVM()
        {
            return new CncNailingConfigurationTreeWindowVM(GetCurentConfig());
        }

        /// <summary>
        /// Saves the selected set first, so the stored default names a set that has been persisted.
        /// It returns false when the save fails.
        /// </summary>
        public bool SaveAndSetDefaultConfig()
        {
            try
            {
                btSave_Click(null, null);
                if (_saveFailed)
                    return false;
                PersistDefault();
            }
            catch { }
            return true;
        }
    }
}
