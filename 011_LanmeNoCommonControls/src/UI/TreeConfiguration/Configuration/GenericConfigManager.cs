/*
 * Connects a repository of configurations to the tree configuration window: fills the window's
 * combo box with the stored configurations and selects the one asked for (else the repository's
 * default, else the first), shows the selected one through the view model the factory builds from
 * it, and runs the window's save, save-as, rename and delete commands on the files. Each change of
 * the selection, copy, rename and deletion is raised as an event for the window's extra controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.UI.GetValueViews;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Utilities;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// The combo box is the source of the current configuration: GetCurentConfig reads its
    /// SelectedItem, and every command works on that object and ends in Reload, which re-reads the
    /// repository and refills the box. Window events are hooked in the constructor, and the first
    /// Reload there already binds a view model to the form. The _refresh flag keeps the
    /// SelectionChanged handler quiet while Reload fills the box, so the form is rebound at most
    /// once per reload.
    /// </summary>
    public class GenericConfigManager<T, TVM> : IConfigManagerVM<TVM>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        where TVM : TreeWindowVM
    {
        protected readonly GenericRepository<T> _repository;
        protected readonly Func<T, TVM> _vmFactory;
        protected readonly TreeConfigMainWindow _form;
        /// <summary>
        /// Cache for GetCurentConfigVM: the view model and the configuration object it was built
        /// from.
        /// </summary>
        private TVM _currentVm;
        private T _currentVmConfig;
        private bool _refresh = true;

        public event EventHandler<ConfigurationChangedEventArgs<T>> ConfigurationChanged;
        public event EventHandler<ConfigurationDuplicatedEventArgs> ConfigurationDuplicated;
        public event EventHandler<ConfigurationRenamedEventArgs> ConfigurationRenamed;
        public event EventHandler<ConfigurationDeletedEventArgs> ConfigurationDeleted;

        public GenericConfigManager(GenericRepository<T> repository, Func<T, TVM> vmFactory, TreeConfigMainWindow form, Document doc, string activateConfiguration = "")
        {
            _repository = repository;
            _vmFactory = vmFactory;
            _form = form;
            Doc = doc;
            // An explicit name wins. Otherwise the repository's default name is used, which stays
            // null when there is no default info.
            DefaultConfigName = string.IsNullOrWhiteSpace(activateConfiguration)
                ? _repository.DefaultConfigInfo?.ConfigurationName
                : activateConfiguration;

            cbConfigs = _form.cbConfigsA;
            _form.TreeConfigSaveAsMenuItem.Click += btSaveAs_Click;
            _form.TreeConfigDeleteMenuItem.Click += btDelete_Click;
            _form.TreeConfigRenameMenuItem.Click += btRename_Click;
            _form.btSaveA.Click += btSave_Click;
            cbConfigs.SelectionChanged += ComboBox_SelectionChanged;

            Reload();
        }

        public Document Doc { get; }

        /// <summary>The name of the configuration selected when the list is filled.</summary>
        public string DefaultConfigName { get; set; }

        public ComboBox cbConfigs { get; }

        public T GetCurentConfig() => cbConfigs.SelectedItem as T;

        /// <summary>The view model of the selected configuration: the same one while it stays selected.</summary>
        public TVM GetCurentConfigVM()
        {
            T config = GetCurentConfig() ?? new T();
            // Configurations are compared by reference, so the same object keeps its view model.
            // With nothing selected, a new T is made on each call, so each such call builds a new
            // view model.
            if (_currentVm == null || !ReferenceEquals(_currentVmConfig, config))
            {
                _currentVmConfig = config;
                _currentVm = _vmFactory(config);
            }
            return _currentVm;
        }

        public virtual bool SaveAndSetDefaultConfig()
        {
            // The save runs first. With no selection nothing is saved or recorded as default, yet
            // true is still returned.
            btSave_Click(null, null);
            T config = GetCurentConfig();
            if (config != null && _repository.DefaultConfigInfo != null)
            {
                _repository.DefaultConfigInfo.ConfigurationName = config.ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            return true;
        }

        public virtual void btSave_Click(object sender, RoutedEventArgs e)
        {
            GetCurentConfig()?.Persist();
        }

        /// <summary>Refills the combo box from the files and selects DefaultConfigName, else the default, else the first.</summary>
        public void Reload(bool refreshForm = true)
        {
            _repository.ReLoad();
            List<T> configs = _repository.GetConfigBaseInfo(false);

            // Setting ItemsSource and SelectedItem raises SelectionChanged; with the flag down the
            // handler skips RefreshControls, and the single refresh comes below.
            _refresh = false;
            cbConfigs.ItemsSource = configs;
            cbConfigs.DisplayMemberPath = nameof(IXmlConfiguration.ConfigurationName);
            // Order of choice: the entry named DefaultConfigName, then the repository's default
            // configuration, then the first entry; with no entries and no default the selection is
            // null.
            T selected = configs.FirstOrDefault(x => x.ConfigurationName == DefaultConfigName)
                         ?? _repository.GetDefaultConfig()?.Item
                         ?? configs.FirstOrDefault();
            cbConfigs.SelectedItem = selected;
            _refresh = true;

            if (refreshForm)
                RefreshControls();
        }

        /// <summary>Shows the selected configuration; a predefined one can't be deleted.</summary>
        protected virtual void RefreshControls()
        {
            TVM vm = GetCurentConfigVM();
            _form.BindCurrentConfig(vm);
            T config = GetCurentConfig();
            // A null or predefined configuration disables delete. ConfigurationChanged is raised
            // even when config is null.
            _form.TreeConfigDeleteMenuItem.IsEnabled = config != null && !config.IsPedefinedConfig;
            ConfigurationChanged?.Invoke(this, new ConfigurationChangedEventArgs<T>(config));
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_refresh)
                RefreshControls();
        }

        private string AskForName(string title, string proposedName)
        {
            var getValue = new GetValue(false)
            {
                Title = title,
                Owner = _form,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            getValue.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
            getValue.tbValue.Text = proposedName;
            if (getValue.ShowDialog() != true)
                return null;
            string name = getValue.tbValue.Text;
            // Null means the dialog was cancelled or the name failed the file-name check; callers
            // then stop without writing.
            return name.IsFileNameValid(true) ? name : null;
        }

        /// <summary>Saves the selected configuration as a copy under a new name and GUID, and selects the copy.</summary>
        private void btSaveAs_Click(object sender, RoutedEventArgs e)
        {
            T config = GetCurentConfig();
            if (config == null)
                return;
            string name = AskForName(_form.TreeConfigSaveAsMenuItem.Content?.ToString(), config.ConfigurationName);
            if (name == null)
                return;

            // Writes the selected configuration under the new name, then reads that file back as a
            // separate object. The copy then gets its own GUID and loses the predefined flag,
            // while the selected object keeps its GUID.
            config.Persist(name);
            T copy = _repository.GetConfigurationFromDisk(name);
            if (copy == null)
                return;
            copy.ConfigurationName = name;
            copy.GUID = Guid.NewGuid().ToString();
            copy.IsPedefinedConfig = false;
            copy.Persist(name);

            // Pointing DefaultConfigName at the new name makes Reload select the copy.
            DefaultConfigName = name;
            Reload();
            ConfigurationDuplicated?.Invoke(this, new ConfigurationDuplicatedEventArgs(copy.GUID));
        }

        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            T config = GetCurentConfig();
            if (config == null)
                return;
            string name = AskForName(_form.TreeConfigRenameMenuItem.Content?.ToString(), config.ConfigurationName);
            if (name == null)
                return;

            string oldName = config.ConfigurationName;
            config.ConfigurationName = name;
            config.Persist(name);
            // Comparing without regard to case keeps the file. For example, Wall renamed to WALL
            // is the same file on Windows, and deleting the old name would delete the new one.
            if (!string.Equals(oldName, name, StringComparison.OrdinalIgnoreCase))
                DeleteFile(oldName);

            DefaultConfigName = name;
            // Reload(false) leaves the form bound and raises no ConfigurationChanged; listeners
            // learn of the rename from ConfigurationRenamed.
            Reload(false);
            ConfigurationRenamed?.Invoke(this, new ConfigurationRenamedEventArgs(config.GUID, name));
        }

        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            T config = GetCurentConfig();
            if (config == null)
                return;
            // The file is found by the configuration's name. DefaultConfigName is unchanged, so if
            // it named this file, Reload falls back to the default or first entry. The event
            // carries the GUID of the object read before the reload.
            DeleteFile(config.ConfigurationName);
            Reload();
            ConfigurationDeleted?.Invoke(this, new ConfigurationDeletedEventArgs(config.GUID));
        }

        private void DeleteFile(string configurationName)
        {
            // Files are named by configuration name plus .xml in the repository's folder; a
            // missing file is skipped.
            string path = System.IO.Path.Combine(_repository.GetPath(), configurationName + ".xml");
            if (System.IO.File.Exists(path))
                System.IO.File.Delete(path);
        }
    }
}
