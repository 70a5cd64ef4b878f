/*
 * Lets the user pick a marking configuration from a repository kept under the parent export
 * configuration's directory, and opens an advanced editor for those configurations. The
 * constructor builds the repository from that directory and calls Reload. Reload fills
 * AvailableConfigurations, creating and persisting a default entry when the repository holds none,
 * thins the list via ExportConfiguration.ManageConfigBySaw, and selects a current entry. Setting
 * CurrentConfig writes the chosen name back into the repository's default-config info, so each
 * selection, including the one Reload makes, is saved. The edit command gathers filters and naming
 * parameters as the visibility settings allow, shows the editor, then reloads from disk.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ac.Mui;
using Ac.ExtensionsApp;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.CncWood.BuisnessLogic.Providers;
using LanmeNo.CncWood.Commands;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CncWood.ExporterConfiguration.ElementMarking
{
    public class ElementMarkingConfigSelectionViewModel : ViewModelBaseWithUIValidation
    {
        private DocumentContainer _docH;
        private ExportConfiguration _parentConfig;
        private MarkingConfigRepository _repository;
        private MarkingConfigVM _currentConfig;
        private ObservableCollection<MarkingConfigVM> _availableConfigurations;


        public ObservableCollection<MarkingConfigVM> AvailableConfigurations
        {
            get => _availableConfigurations;
            set => SetProperty(ref _availableConfigurations, value);
        }

        public MarkingConfigVM CurrentConfig
        {
            // Lazily falls back to the first available entry, or null if the list is null or
            // empty; it assigns the field directly, so this fallback raises no change notification
            // and is not persisted.
            get => _currentConfig ?? (_currentConfig = AvailableConfigurations?.FirstOrDefault());
            set
            {
                SetProperty(ref _currentConfig, value);
                // A null selection, as with an empty list, is not written to the repository.
                if (_currentConfig != null)
                    PersistCurrentConfig();
            }
        }


        public RelayCommandWithRS EditConfigCommand { get; private set; }

        public ElementMarkingConfigSelectionViewModel(DocumentContainer docH, ExportConfiguration parentConfig)
        {
            _docH = docH;
            _parentConfig = parentConfig;

            // The same directory is later handed to the editor window, so the editor and this list
            // work on one set of files.
            var configPath = MarkingConfigVM.GetPath(parentConfig.GetDirectoryByConfigName());
            _repository = new MarkingConfigRepository(configPath);

            // False means the repository is not reread from disk here; only the edit command
            // reloads with true.
            Reload(false);


            EditConfigCommand = new RelayCommandWithRS(ExecuteEditConfigCommand, CanExecuteEditConfigCommand);
        }

        /// <summary>
        /// Перезагружает доступные для выбора в проекте конфигации маркировок
        /// </summary>
        private void Reload(bool reload)
        {
            AvailableConfigurations = null;
            if (reload)
                this._repository.ReLoad();

            List<MarkingConfigVM> availableConfigBaseInfo = this._repository.GetConfigBaseInfo(false);

            // With no stored configurations, a predefined "Default Configuration" is written to
            // the repository path and added to the list, so the selection never starts empty.
            if (!this._repository.Configurations.Any())
            {
                MarkingConfigVM def = new MarkingConfigVM();
                def.IsPedefinedConfig = true;
                def.ConfigurationName = "Default Configuration";
                def.Persist("Default Configuration", this._repository.Path);
                availableConfigBaseInfo.Add(def);
            }

            //проредить для слежения по пилам
            availableConfigBaseInfo = ExportConfiguration.ManageConfigBySaw(availableConfigBaseInfo);
            AvailableConfigurations = new ObservableCollection<MarkingConfigVM>(availableConfigBaseInfo);

            // The stored default is matched by GUID against the thinned list. If the saw filtering
            // removed it, the first entry is chosen instead, and the CurrentConfig setter then
            // persists that entry as the new default.
            MarkingConfigVM current = this._repository.GetDefaultConfig(reload)?.Item;
            if (current != null && availableConfigBaseInfo.Any(mc => mc.GUID == current.GUID))
                this.CurrentConfig = availableConfigBaseInfo.Find(mc => mc.GUID == current.GUID);
            else
                CurrentConfig = AvailableConfigurations.FirstOrDefault();
        }

        /// <summary>
        /// Editing is blocked while any UI validation error is present.
        /// </summary>
        private bool CanExecuteEditConfigCommand(object obj) => !_uiErrors.Any();

        private void ExecuteEditConfigCommand(object obj)
        {
            try
            {
                //get settings
                var settings = MarkingConfigurationVisibilitySettingsUtils.GetMarkingConfigUiSettings();
                //filters
                var allAvailableFiltersByCategories =
                    new Dictionary<MarkingUiCategory, List<IFilterBy<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>>>();

                //Cltpanel - if visible           
                if (settings.AddCltPanelsMarkingNode)
                    allAvailableFiltersByCategories.Add(MarkingUiCategory.Panel,
                        FiltersProvider.CollectFrameCltPanelsAvailableFilters(_docH, true));

                //!!Frame Element
                allAvailableFiltersByCategories.Add(MarkingUiCategory.FrameElement,
                    FiltersProvider.CollectFrameElementAvailableFilters(_docH, true));

                //FrameDetail - if visible           
                if (settings.AddDetailsNode)
                    allAvailableFiltersByCategories.Add(MarkingUiCategory.FrameDetail,
                        FiltersProvider.CollectFrameDetailsAvailableFilters(_docH));

                if (settings.FilteringTabs.AddPartsTab)
                    allAvailableFiltersByCategories.Add(MarkingUiCategory.Part,
                        FiltersProvider.CollectFramePartAvailableFilters(_docH));
                //nailer - if visible   
                var nailersElementFilters = new List<IFilterBy<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>>(); ;
                var nailersDetailsFilters = new List<IFilterBy<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>>();
                // When the nailers node is hidden both lists stay empty rather than null, so the
                // editor always receives usable lists.
                if (settings.AddNailersNode)
                {
                    nailersElementFilters = FiltersProvider.CollectFrameElementAvailableFilters(_docH, true);
                    nailersDetailsFilters = FiltersProvider.CollectFrameDetailsAvailableFilters(_docH);
                }

                //naming rule
                Dictionary<MarkingUiCategory, List<IParamInfo>> namingParameters = new Dictionary<MarkingUiCategory, List<IParamInfo>>();
                //as for now only naming by parameters are supported
                if (settings.CollectNamingRulesByParameter())
                {
                    // Naming parts are collected only when the settings ask for naming by
                    // parameter; otherwise an empty dictionary is passed.
                    namingParameters = new MarkingConfigNamingPartsFiller(_docH)
                        .CollectNamingPartsByCategories();
                }

                // The window title joins the component name and a localized caption.
                MarkingConfigTMainWindowShower.ShowForm(
                  CurrentPackage.Component.DisplayName + ". " + Localization.GetString("cAdvancedConfiguration"), 
                    _docH,
                    cEHelp.GetHelpURL(),
                    settings,
                    _parentConfig.GetDirectoryByConfigName(),
                    allAvailableFiltersByCategories,
                    namingParameters,
                    nailersElementFilters,
                    nailersDetailsFilters);
                // Rereads the repository so changes made in the editor show up. If showing the
                // form throws, this reload is skipped and the error is swallowed.
                Reload(true);
            }
            catch
            {
            }
        }


        private void PersistCurrentConfig()
        {
            try
            {
                // Only the configuration name is copied into the default info, not the GUID; any
                // failure is ignored, so the choice may remain in memory only.
                this._repository.DefaultConfigInfo.ConfigurationName = this.CurrentConfig.ConfigurationName;
                this._repository.DefaultConfigInfo.Persist();
            }
            catch
            {
            }
        }
    }
}
