/*
 * Drives the export-configuration window. It loads saved export configurations from a repository
 * folder, fills each one with parameter lists from the current document, and shows them in a combo
 * box whose selection is bound into the window as a view model. The Save, Save As, Rename and
 * Delete handlers first copy view-model selections back into the selected configuration, write it
 * through Persist, adjust the per-configuration folders, and then call Reload to rebuild the list.
 * The _refresh flag is shared by Reload and the selection handler, so a reload can change the
 * selection without rebinding the window. DefaultConfigName carries the name to select after each
 * reload.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using LanmeNo.CncUtils.BuisnessLogic.Providers;
using LanmeNo.CommonControls.UI.GetValueViews;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CommonControls.UI.TreeConfiguration.Configuration;
using LanmeNo.CncUtils.Model.FileNamimg;
using LanmeNo.CncUtils.Model.FileNamimg.Providers;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.BuisnessLogic.Providers;
using LanmeNo.CncWood.ExporterConfiguration.AdvancedSettingsSelection;
using LanmeNo.CncWood.ExporterConfiguration.ElementMarking;
using LanmeNo.CncWood.ExporterConfiguration.FileNamings;
using LanmeNo.CncWood.ExporterConfiguration.OrderFramesBy;
using LanmeNo.CncWood.UI.Configuration.MainExportConfiguration.Models;
using LanmeNo.CncUtils.BuisnessLogic.Wpf.FileNaming;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Repository;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.FileUtils;
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.ComiBoBoxes;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using LanmeNo.CncWood.BuisnessLogic.Providers.Names;
using LanmeNo.BimCore.Shared.Providers.Parameters;


namespace LanmeNo.CncWood.UI.Configuration.MainExportConfiguration.Controllers;

public class MainExportConfigManager : ConfigManagerBase, IConfigManagerVM<MainExportConfigTreeWindowVM>
{
    /// <summary>
    /// Document container attached to every loaded configuration and used for the ordering
    /// providers.
    /// </summary>
    private readonly DocumentContainer _docH;
    /// <summary>
    /// Created only for the four CNC types checked in the constructor; otherwise it stays null and
    /// is passed as null into every window view model.
    /// </summary>
    private readonly FileNamingPartsFiller _fileNamingPartsFiller;
    private ExportConfigRepository _repository;
    /// <summary>
    /// While false, ComboBox_SelectionChanged does nothing; Reload(false) lowers it while it
    /// replaces ItemsSource and SelectedItem.
    /// </summary>
    private bool _refresh = true;
    /// <summary>
    /// Set only when btSave_Click catches an exception; SaveAndSetDefaultConfig clears it before
    /// saving and reads it afterwards.
    /// </summary>
    private bool _saveFailed;

    public MainExportConfigManager(TreeConfigMainWindow form, DocumentContainer docH) : base(docH.Doc, form)
    {
        _docH = docH;

        // The file-naming parts filler is needed only by these saw types.
        if (Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.FanucShopFab
            || Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.HansenkampNcAdapter
            || Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.HypertecNcAdapter
            || Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.HolzmaDrillTxt)
        {
            _fileNamingPartsFiller = new(docH);
        }

        // The configuration folder path is kept in PathToConfigs because the Save As and Rename
        // handlers build per-configuration subfolders from it.
        PathToConfigs = ExportConfigRepository.GetPath();
            
        _repository = new ExportConfigRepository(PathToConfigs);

        var configBaseInfo = _repository.GetConfigBaseInfo(false);
            
        DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

        this.CbConfigs = this.Window.cbConfigsA;
        this.Window.TreeConfigSaveAsMenuItem.Click += btSaveAsA_Click;
        this.Window.TreeConfigDeleteMenuItem.Click += btDelete_Click;
        this.Window.TreeConfigRenameMenuItem.Click += btRename_Click;
        this.Window.btSaveA.Click += btSave_Click;
        this.CbConfigs.SelectionChanged += ComboBox_SelectionChanged;

        // An empty repository gets a predefined "Default Configuration" that is persisted at once
        // here, whereas Reload only adds one in memory.
        if (_repository.Configurations.Count() == 0)
        {
            var newConfig = new ExportConfiguration()
            {
                DocH = _docH
            };
            newConfig.IsPredefinedConfig = true;
            newConfig.ConfigurationName = "Default Configuration";
            newConfig.Persist("Default Configuration");

            configBaseInfo.Add(newConfig);
        }

        if (!CollectionUtils.IsNullOrEmptyIList(configBaseInfo))
        {
            // Limits the missing-project-parameters warning to one message per load, however many
            // configurations lack parameters.
            var informationDisplayed = false;
            foreach (var configuration in configBaseInfo)
            {
                configuration.DocH = docH;
                configuration.ProjectInfo.FillAvailableParametersFromProjectInfo(docH.Doc);
                if (!informationDisplayed && CollectionUtils.IsNullOrEmptyIList(configuration.ProjectInfo.AvailableParameters))
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageProjectInformationNoParameters"),
                        System.Windows.Forms.MessageBoxIcon.Warning);
                    informationDisplayed = true;
                }

                // Each configuration gets the document and its parameter lists refilled on every
                // load, because the lists come from the open document rather than from the saved
                // file.
                configuration.AssemblyStationConfig.Doc = docH.Doc;
                configuration.AssemblyStationConfig.FillAvailableFramesParameters(docH.Doc);
                configuration.FrameElementsConfig.Doc = docH.Doc;
                configuration.FrameElementsConfig.FillAvailableParametersForElementsFileSeparation(docH.Doc);
                // Detail mark parameters are filled only when the details export section is
                // visible.
                if (configuration.DetailsExportSetup.ExportDetailsVisible)
                {
                    configuration.DetailsExportSetup.FillExportedDetailMarkParameters(_docH);
                }
            }
        }

        this.CbConfigs.ItemsSource = configBaseInfo;
        this.CbConfigs.DisplayMemberPath = "ConfigurationName";

        // The stored default is matched here by GUID, while Reload matches DefaultConfigName by
        // name.
        var current = _repository.GetDefaultConfig();
        if (current != null && current.Item != null)
        {
            this.CbConfigs.SelectedItem =
                 (configBaseInfo.Find(c => c.GUID == current.Item.GUID));
        }

        // With exactly one entry, that entry is selected whether or not the default lookup found a
        // match.
        if (this.CbConfigs.Items.Count == 1)
        {
            this.CbConfigs.SelectedIndex = 0;
        }

        RefreshControls();
    }

    /// <summary>
    /// Save As: asks for a name, persists the selected configuration under it, copies its folder,
    /// and then stores the copy under a fresh GUID as a user configuration.
    /// </summary>
    public void btSaveAsA_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            string folderName = null;

            // Pushes the naming and split-parameter selections from the view models into the
            // configuration before it is written.
            var curentConfig = GetSelectedConfigAndSetFilters();

            if (curentConfig != null)
            {
                var newName = new GetValue(false);
                newName.Title = Window.TreeConfigSaveAsMenuItem.Content.ToString();
                newName.labelValue.Content = Localization.GetString("messageEnterConfigurationName");

                // The placeholder and default names are never offered as starting text; "Export
                // Configuration" is proposed instead.
                if (curentConfig.ConfigurationName != "-- Select Configuration --" && curentConfig.ConfigurationName != "Default Configuration" && curentConfig.ConfigurationName != "DefaultConfiguration")
                {
                    newName.tbValue.Text = curentConfig.ConfigurationName;
                }
                else
                {
                    newName.tbValue.Text = "Export Configuration";
                }
                newName.Owner = this.Window;
                newName.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                if (true == newName.ShowDialog())
                {
                    folderName = newName.tbValue.Text;
                    // An invalid or reserved name ends the handler without a message and without
                    // saving.
                    if (FileNameUtils.IsFileNameValid(folderName, true)
                        && folderName != "-- Select Configuration --" && folderName != "Default Configuration" && folderName != "DefaultConfiguration")
                    {
                        curentConfig.Persist(folderName);

                        // The configuration just persisted is read back by name so the copy can be
                        // written separately from the selected instance.
                        var fromConfiguration = ExportConfigRepository.Get(folderName);
                        if (fromConfiguration != null)
                        {
                            try
                            {
                                // Folder names are the configuration names with spaces removed, so
                                // "My Config" maps to "MyConfig".
                                var copyFrom = Path.Combine(PathToConfigs, fromConfiguration.ConfigurationName.Replace(" ", ""));
                                var copyTo = Path.Combine(PathToConfigs, folderName.Replace(" ", ""));
                                InputOutputUtilities.CopyDirectoryAndSubDirectories(copyFrom, copyTo, true, "*.*");
                            }
                            catch (Exception ex)
                            {
                                // A failed folder copy is reported, but the renamed configuration
                                // is still persisted.
                                MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
                            }
                            fromConfiguration.ConfigurationName = folderName;
                            // A new GUID and IsPredefinedConfig false make the copy a separate
                            // entry that the Delete menu item allows.
                            fromConfiguration.GUID = Guid.NewGuid().ToString();
                            fromConfiguration.IsPredefinedConfig = false;
                            fromConfiguration.Persist("");
                        }
                        // Makes the following Reload select the new entry by name.
                        DefaultConfigName = folderName;

                        Reload();
                    }
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Deletes by configuration name with no confirmation; RefreshControls disables this menu item
    /// for predefined configurations.
    /// </summary>
    public void btDelete_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var selectedConfigurationInfo = this.CbConfigs.SelectedItem as ExportConfiguration;

            if (selectedConfigurationInfo != null)
            {
                DeleteFile(selectedConfigurationInfo.ConfigurationName);
                Reload();
            }
        }
        catch { }
    }

    /// <summary>
    /// Rename: copies the folder first and aborts on a copy error before anything is renamed, so a
    /// failure leaves the old configuration intact.
    /// </summary>
    void btRename_Click(object sender, RoutedEventArgs e)
    {
        var selectedConfigurationInfo = GetSelectedConfigAndSetFilters();
        if (selectedConfigurationInfo != null)
        {
            string folderName = null;
            var newName = new GetValue(false);
            newName.Title = Window.TreeConfigRenameMenuItem.Content.ToString();
            newName.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
            newName.tbValue.Text = selectedConfigurationInfo.ConfigurationName;
            newName.Owner = this.Window;
            newName.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            if (true == newName.ShowDialog())
            {
                folderName = newName.tbValue.Text;

                if (FileNameUtils.IsFileNameValid(folderName, true) && folderName != "-- Select Configuration --")
                {
                    try
                    {
                        var copyFrom = Path.Combine(PathToConfigs, selectedConfigurationInfo.ConfigurationName.Replace(" ", ""));
                        var copyTo = Path.Combine(PathToConfigs, folderName.Replace(" ", ""));
                        InputOutputUtilities.CopyDirectoryAndSubDirectories(copyFrom, copyTo, true, "*.*");
                    }
                    catch (Exception ex)
                    {
                        MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
                        return;
                    }

                    var oldName = selectedConfigurationInfo.ConfigurationName;

                    selectedConfigurationInfo.ConfigurationName = folderName;
                    selectedConfigurationInfo.Persist("");
                    // The comparison ignores case, so renaming "abc" to "ABC" keeps the old entry
                    // instead of deleting the name just saved.
                    if (!string.Equals(oldName, folderName, StringComparison.OrdinalIgnoreCase))
                    {
                        DeleteFile(oldName);
                    }
                    DefaultConfigName = folderName;

                    // With false, _refresh stays down while the list and selection change, so the
                    // window is neither rebound nor refreshed.
                    Reload(false);
                }
            }

        }
    }

    /// <summary>
    /// Save: persists the selected configuration under its current name, but sends the placeholder
    /// entry through Save As so that it gets a real name.
    /// </summary>
    public void btSave_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var curentConfig = GetSelectedConfigAndSetFilters();

            if (curentConfig != null)
            {
                if (curentConfig.ConfigurationName != "-- Select Configuration --")
                {
                    curentConfig.Persist("");
                }
                else
                {
                    btSaveAsA_Click(sender, e);
                }
            }
        }
        catch { _saveFailed = true; }
    }

    /// <summary>
    /// Reload: rebuilds the combo list from the repository, reselects DefaultConfigName, and
    /// rebinds the window only when refreshForm is true.
    /// </summary>
    public void Reload(bool refreshForm = true)
    {
        try
        {
            _repository.ReLoad();
            var configBaseInfo = _repository.GetConfigBaseInfo(false);

            // Unlike the constructor, the fallback default is not persisted here, so it lives only
            // until it is saved.
            if (_repository.Configurations.Count() == 0)
            {
                var newConfig = new ExportConfiguration()
                {
                    DocH = _docH
                };
                newConfig.IsPredefinedConfig = true;
                newConfig.ConfigurationName = "Default Configuration";

                configBaseInfo.Add(newConfig);
            }

            // Lowering _refresh before ItemsSource changes keeps the selection handler from
            // rebinding while the list is replaced.
            _refresh = refreshForm;
            this.CbConfigs.ItemsSource = configBaseInfo;
            if (!CollectionUtils.IsNullOrEmptyIList(configBaseInfo))
            {
                var informationDisplayed = false;
                foreach (var configuration in configBaseInfo)
                {
                    configuration.DocH = _docH;
                    configuration.ProjectInfo.FillAvailableParametersFromProjectInfo(_docH.Doc);
                    if (!informationDisplayed && CollectionUtils.IsNullOrEmptyIList(configuration.ProjectInfo.AvailableParameters))
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageProjectInformationNoParameters"),
                            System.Windows.Forms.MessageBoxIcon.Warning);
                        informationDisplayed = true;
                    }
                    configuration.AssemblyStationConfig.Doc = _docH.Doc;
                    configuration.AssemblyStationConfig.FillAvailableFramesParameters(_docH.Doc);
                    configuration.FrameElementsConfig.Doc = _docH.Doc;
                    configuration.FrameElementsConfig.FillAvailableParametersForElementsFileSeparation(_docH.Doc);
                    if (configuration.DetailsExportSetup.ExportDetailsVisible)
                    {
                        configuration.DetailsExportSetup.FillExportedDetailMarkParameters(_docH);
                    }
                }
            }
            // Raised again so that later user selections rebind the window.
            _refresh = true;

            CbConfigs.DisplayMemberPath = "ConfigurationName";

            try
            {
                // When DefaultConfigName is blank, the selection is left to the combo box.
                if (!string.IsNullOrWhiteSpace(DefaultConfigName))
                {
                    // Exact, case-sensitive name match against the freshly loaded list.
                    var current = configBaseInfo.Find(x => x.ConfigurationName == DefaultConfigName);

                    if (current != null)
                    {
                        _refresh = refreshForm;
                        this.CbConfigs.SelectedItem = current;
                        _refresh = true;
                    }
                    else if (this.CbConfigs.Items.Count > 0)
                    {
                        // Falls back to the first entry when the remembered name no longer exists,
                        // for example after a delete.
                        this.CbConfigs.SelectedIndex = 0;
                    }
                }
            }
            catch
            {
            }

            if (refreshForm)
            {
                RefreshControls();
            }
        }
        catch { }
    }

    /// <summary>
    /// Binds a freshly built view model for the current selection and enables Delete for anything
    /// except predefined configurations, including when nothing is selected.
    /// </summary>
    public void RefreshControls()
    {
        try
        {
            this.Window.BindCurrentConfig(GetCurentConfigVM());

            var selectedConfigurationInfo = this.CbConfigs.SelectedItem as ExportConfiguration;

            if (selectedConfigurationInfo != null && selectedConfigurationInfo.IsPredefinedConfig)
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
    /// Returns the selected configuration prepared for editing, or a new empty configuration when
    /// nothing is selected or preparation throws, so the result is never null.
    /// </summary>
    public ExportConfiguration GetCurentConfig()
    {

        try
        {
            var curentConfig = this.CbConfigs.SelectedItem as ExportConfiguration;
            if (curentConfig != null)
            {
                // Works from here on with the object that ManageConfigBySaw returns, which is then
                // given new view models.
                curentConfig = ExportConfiguration.ManageConfigBySaw(curentConfig);
                // The view models and providers are rebuilt on every call, so each binding gets
                // new instances built from the configuration's current values.
                curentConfig.FileNamingVm = new FileNamingViewModel(curentConfig.FileNamingConfig,
                    new NamePrefixesProviderCnc(), curentConfig.FileNamingVmVisible);

                curentConfig.ElementMarkingVM = new ElementMarkingConfigSelectionViewModel(curentConfig.DocH, curentConfig);
                curentConfig.AdvancedConfigSelectionVM = new AdvancedConfigSelectionViewModel(curentConfig.DocH, curentConfig);

                // Frame ordering offers assembly-category parameters, while member ordering below
                // uses the members category.
                curentConfig.FramesOrderingSetup.OrderByCollectionProvider = new OrderByParameterInfosProvider(_docH, Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.MarkingUiCategory.Assembly);

                // Older saved configurations may lack member ordering, so a default one is created
                // before its provider is set.
                if (curentConfig.MembersOrderingSetup == null)
                {
                    curentConfig.MembersOrderingSetup = new FramesOrderBy();
                }
                curentConfig.MembersOrderingSetup.OrderByCollectionProvider = new OrderByParameterInfosProvider(_docH, Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.MarkingUiCategory.Members);

                return curentConfig;
            }

        }
        catch { }

        return new ExportConfiguration()
        {
            DocH = _docH
        };
    }

    /// <summary>
    /// Binds the new selection and then calls RefreshControls, which binds again; both steps are
    /// skipped while _refresh is false.
    /// </summary>
    private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        try
        {
            if (_refresh)
            {
                this.Window.BindCurrentConfig(GetCurentConfigVM());
                RefreshControls();
            }
        }
        catch { }
    }
    /// <summary>
    /// Records the current configuration's name as the repository default; when nothing is selected
    /// the name comes from the fresh configuration that GetCurentConfig returns, and any error is
    /// ignored.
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

    /// <summary>
    /// Wraps the current configuration together with the file-naming parts filler, which may be
    /// null.
    /// </summary>
    public MainExportConfigTreeWindowVM GetCurentConfigVM()
    {
        return new MainExportConfigTreeWindowVM(GetCurentConfig(), _fileNamingPartsFiller);
    }

    /// <summary>
    /// Returns false only when persisting in btSave_Click threw; failures inside the Save As path
    /// or in PersistDefault are swallowed and still yield true.
    /// </summary>
    public bool SaveAndSetDefaultConfig()
    {
        _saveFailed = false;
        try
        {
            btSave_Click(null, null);
            PersistDefault();
        }
        catch { return false; }

        return !_saveFailed;
    }

    /// <summary>
    /// Copies file and folder naming parts and the split-parameter choices from their view models
    /// into the selected configuration; returns null when nothing is selected.
    /// </summary>
    private ExportConfiguration GetSelectedConfigAndSetFilters()
    {
        var selectedConfigurationInfo = this.CbConfigs.SelectedItem as ExportConfiguration;
        if (selectedConfigurationInfo != null)
        {
            selectedConfigurationInfo.FileNamingConfigByParams.FileNamingByParams = NamingRuleByParameter.FillNamingPartsFromSelectedVm(selectedConfigurationInfo.FileNamingConfigByParams.FileNamingByParamsVM, selectedConfigurationInfo.FileNamingConfigByParams.FileNamingByParams);
            selectedConfigurationInfo.FileNamingConfigByParams.FolderNamingByParams = NamingRuleByParameter.FillNamingPartsFromSelectedVm(selectedConfigurationInfo.FileNamingConfigByParams.FolderNamingByParamsVM, selectedConfigurationInfo.FileNamingConfigByParams.FolderNamingByParams);
            // With no parameter chosen in the view model, splitting falls back to the frame bundle
            // name parameter; the bundle split below uses the same default.
            selectedConfigurationInfo.FileNamingConfigByParams.SplitByParameterGuid = selectedConfigurationInfo.FileNamingConfigByParams?.SplitByParameterVM?.SelectedItem?.Value.Uid
                ?? ParameterUids.FrameBundleName;
            selectedConfigurationInfo.AssemblyStationConfig.SplitBundlesByParameterGuid = selectedConfigurationInfo.AssemblyStationConfig?.SplitBundlesByParameterVM?.SelectedItem?.Value.Uid
                ?? ParameterUids.FrameBundleName;
        }

        return selectedConfigurationInfo;
    }
}
