/*
 * Manages the CNC exporter's named configurations through a combo box in the tree configuration
 * window. The constructor loads them from the configurations folder, selects the stored default
 * and wires the window's save, save-as, rename and delete controls to the handlers here. Each
 * handler writes or removes configuration files, then calls Reload, which re-reads the repository,
 * rebuilds the combo box list and reselects DefaultConfigName. A selection change rebinds the
 * window to a new ConfigTreeWindowCncExporterVM built from the selected item unless _refresh is
 * false, which Reload uses to mute its own changes. SaveAndSetDefaultConfig saves the current item
 * and records its name as the repository default only when that save did not fail.
 */
using Ac.Mui;
using LanmeNo.CommonControls.UI.GetValueViews;
using LanmeNo.Utilities;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Configuration;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC
{
    /// <summary>
    /// Class ConfigManagerCncExporter.
    /// Implements the <see cref="ConfigManagerBase" />
    /// Implements the <see cref="IConfigManagerVM{ConfigTreeWindowCncExporterVM}" />
    /// </summary>
    /// <seealso cref="ConfigManagerBase" />
    /// <seealso cref="IConfigManagerVM{ConfigTreeWindowCncExporterVM}" />
    public class ConfigManagerCncExporter : ConfigManagerBase, IConfigManagerVM<ConfigTreeWindowCncExporterVM>
    {

        #region Fields



        /// <summary>
        /// The repository
        /// </summary>
        private ConfigurationFilesRepositorySimple<ConfigurationVM> _repository;

        /// <summary>
        /// When false, ComboBox_SelectionChanged skips rebinding the window; Reload clears it
        /// around its own ItemsSource and SelectedItem assignments when refreshForm is false, then
        /// sets it back to true.
        /// </summary>
        private bool _refresh = true;

        /// <summary>
        /// Set when persisting throws in btSave_Click or btSaveAsA_Click; SaveAndSetDefaultConfig
        /// reads it after calling btSave_Click to decide whether to store the default. Only
        /// btSave_Click resets it to false.
        /// </summary>
        private bool _saveFailed;


        #endregion Fields


        #region Constructors

       

        /// <summary>
        /// Order matters: PathToConfigs must be set before the repository is built, and CbConfigs
        /// must be assigned before handlers and the list are attached to it; RefreshControls runs
        /// last so the window binds to whatever ended up selected.
        /// </summary>
        public ConfigManagerCncExporter(TreeConfigMainWindow form, Document doc) : base(doc, form)
        {
            PathToConfigs = GLOBAL_PARAMETERS.GetConfigurationsFolderPath();
            _repository = new ConfigurationFilesRepositorySimple<ConfigurationVM>(PathToConfigs);
            var lst = _repository.GetConfigBaseInfo();
            DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
            CbConfigs = Window.cbConfigsA;
            Window.TreeConfigSaveAsMenuItem.Click += btSaveAsA_Click;
            Window.TreeConfigDeleteMenuItem.Click += btDelete_Click;
            Window.TreeConfigRenameMenuItem.Click += btRename_Click;
            Window.btSaveA.Click += btSave_Click;
            CbConfigs.SelectionChanged += ComboBox_SelectionChanged;


            // With no stored configurations, a placeholder entry is persisted and added so the
            // combo box is not empty; its display name is the sentinel text that the save and
            // rename handlers check for.
            if (_repository.Configurations.Count() == 0)
            {
                var cfg = new ConfigurationVM();
                cfg.ConfigurationName = "-- Select Configuration --";
                cfg.Persist("SelectConfiguration")    ;
                lst.Add(cfg);
            }

            CbConfigs.ItemsSource = lst;
            CbConfigs.DisplayMemberPath = nameof(ConfigurationVM.ConfigurationName);
            // The repository default is selected only when it resolves to an item; otherwise the
            // check below still selects a lone entry such as the placeholder.
            var defConfig = _repository.GetDefaultConfig();
            if (defConfig != null && defConfig.Item != null)
                CbConfigs.SelectedItem = defConfig.Item;

            if (CbConfigs.Items != null && CbConfigs.Items.Count == 1)
                CbConfigs.SelectedIndex = 0;
            RefreshControls();
        }

        #endregion Constructors



        #region Methods

        /// <summary>
        /// Saves the selected configuration under a new name.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>

        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = null;
                var item = CbConfigs.SelectedItem as ConfigurationVM;
                if (item != null)
                {
                    // The name prompt is prefilled with the selected name, or with a fixed
                    // suggestion when the placeholder is selected.
                    var getValue = new GetValue(false);
                    getValue.Title = Window.TreeConfigSaveAsMenuItem.Content.ToString();
                    getValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                    if(item.ConfigurationName != "-- Select Configuration --")
                        getValue.tbValue.Text = item.ConfigurationName;
                    else
                        getValue.tbValue.Text = "Cut Opening Configuration";
                    getValue.Owner = Window;
                    getValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    var res = getValue.ShowDialog();
                    if (res.HasValue && res.Value)
                    {
                        name = getValue.tbValue.Text;


                        // A name that fails the file-name check or equals the placeholder text is
                        // ignored without a message and nothing is written.
                        if (FileNameUtils.IsFileNameValid(name, true) && name != "-- Select Configuration --")
                        {
                            // The current item is written under the new name, then read back and
                            // given a fresh GUID and a cleared predefined flag, so saving a
                            // predefined configuration as X yields a separate copy X for which
                            // RefreshControls enables Delete.
                            item.Persist(name);
                            var newConfig = ConfigurationVM.Get(name);
                            if (newConfig != null)
                            {
                                newConfig.ConfigurationName = name;
                                newConfig.GUID = Guid.NewGuid().ToString();
                                newConfig.IsPedefinedConfig = false;
                                newConfig.Persist();
                            }

                            // Setting DefaultConfigName before Reload makes Reload select the new
                            // copy.
                            DefaultConfigName = name;
                            Reload();
                            
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                _saveFailed = true;
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var item = CbConfigs.SelectedItem as ConfigurationVM;
                if (item != null)
                {
                    // The file is chosen by the selected item's display name; any failure here or
                    // in Reload is swallowed without a message.
                    DeleteFile(item.ConfigurationName);
                    Reload();
                }
            }
            catch
            {

            }
        }
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            var item = CbConfigs.SelectedItem as ConfigurationVM;
            if (item != null)
            {
                string name = null;
                var getValue = new GetValue(false);
                getValue.Title = Window.TreeConfigRenameMenuItem.Content.ToString();
                getValue.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                getValue.tbValue.Text = item.ConfigurationName;
                getValue.Owner = Window;
                getValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                var res = getValue.ShowDialog();
                if (res.HasValue && res.Value)
                {
                    name = getValue.tbValue.Text;

                    if (FileNameUtils.IsFileNameValid(name, true) && name != "-- Select Configuration --")
                    {
                      
                        // The old name is kept so a failed persist can restore the item's name and
                        // return before any file is deleted.
                        var oldName = item.ConfigurationName;
                        try
                        {
                            item.ConfigurationName = name;
                            item.Persist();
                        }
                        catch (Exception ex)
                        {
                            item.ConfigurationName = oldName;
                            System.Windows.MessageBox.Show(ex.Message);
                            return;
                        }
                        // The old file is removed only when the names differ beyond letter case; a
                        // case-only rename such as abc to ABC skips DeleteFile, since on a
                        // case-insensitive file system both names would point to the file just
                        // written.
                        if (!string.Equals(oldName, name, StringComparison.OrdinalIgnoreCase))
                            DeleteFile(oldName);
                        DefaultConfigName = name;
                        // Reload(false) repopulates the list and reselects the renamed item
                        // without rebinding the window, as only the bound item's name changed.
                        Reload(false);
                        
                    }

                }
            }
        }
        /// <summary>
        /// Saves the selected configuration.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            // Reset first so the flag reflects only this call, including a failure inside the
            // delegated save-as.
            _saveFailed = false;
            try
            {
                var item = CbConfigs.SelectedItem as ConfigurationVM;
                if (item != null)
                {
                    // The placeholder is not saved in place; saving it opens the save-as prompt,
                    // and cancelling that prompt leaves _saveFailed false.
                    if (item.ConfigurationName != "-- Select Configuration --")
                    {
                        item.Persist();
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
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the list from disk and reselects DefaultConfigName by exact match, falling back
        /// to the first entry when the name is not found; with refreshForm false the window is
        /// neither rebound by the selection events nor refreshed. Errors are swallowed.
        /// </summary>
        public void Reload(bool refreshForm = true)
        {
            try
            {
                _repository.ReLoad();
                var lst = _repository.GetConfigBaseInfo();
                if (_repository.Configurations.Count() == 0)
                {
                    var cfg = new ConfigurationVM();
                    cfg.ConfigurationName = "-- Select Configuration --";
                    lst.Add(cfg);
                }

                // _refresh is restored right after each assignment so only these programmatic
                // changes are muted, not later user selections.
                _refresh = refreshForm;
                CbConfigs.ItemsSource = lst;
                _refresh = true;
                CbConfigs.DisplayMemberPath = nameof(ConfigurationVM.ConfigurationName);
                try
                {
                    // With a blank DefaultConfigName the selection is left as the new ItemsSource
                    // produces it.
                    if (!string.IsNullOrWhiteSpace(DefaultConfigName))
                    {
                        var find = lst.Find(x => x.ConfigurationName == DefaultConfigName);
                        if (find != null)
                        {
                            _refresh = refreshForm;
                            CbConfigs.SelectedItem = find;
                            _refresh = true;
                        }
                        else
                        {
                            if (CbConfigs.Items.Count > 0)
                            {
                                CbConfigs.SelectedIndex = 0;
                            }
                        }
                    }
                }
                catch { }





                if (refreshForm)
                    RefreshControls();
            }
            catch
            {

            }
        }


        public void RefreshControls()
        {
            try
            {
                // Binds the window to a wrapper of the current selection, then disables Delete for
                // predefined configurations.
                Window.BindCurrentConfig(GetCurentConfigVM());
                var item = CbConfigs.SelectedItem as ConfigurationVM;
                if (item != null && item.IsPedefinedConfig)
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
        /// Gets the curent configuration.
        /// </summary>
        /// <returns>The selected configuration, or a new one when none is selected.</returns>
        public ConfigurationVM GetCurentConfig()
        {
            
            try
            {
                var item = CbConfigs.SelectedItem as ConfigurationVM;
                if (item != null)
                {
                    return item;
                }
            }
            catch
            {

            }
            // Falls back to a new empty ConfigurationVM, so GetCurentConfigVM and PersistDefault
            // never work with null.
            return new ConfigurationVM();
        }
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // False only while Reload mutes its own list and selection changes.
                if (_refresh)
                {
                    Window.BindCurrentConfig(GetCurentConfigVM());
                    RefreshControls();
                }
            }
            catch { }
        }

        public void PersistDefault()
        {
            try
            {
                // Stores the current selection's name as the repository default, which the
                // constructor reads back on the next load; failures are ignored.
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch { }
        }

       

        #endregion Methods


        #region IConfigManagerVM<ConfigTreeWindowCncExporterVM> Implementation

        public ConfigTreeWindowCncExporterVM GetCurentConfigVM()
        {
            // A new wrapper is created on every call around the live selected item.
            return new ConfigTreeWindowCncExporterVM(GetCurentConfig());
        }

        /// <summary>
        /// Returns false when the save threw or the delegated save-as failed; a cancelled save-as
        /// leaves _saveFailed false, so the current name is still stored as default.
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
            catch
            {
                return false;
            }
            return true;
        }

        #endregion IConfigManagerVM<ConfigTreeWindowCncExporterVM> Implementation
    }
}
