/*
 * Lists the named framing configurations of one configuration type in the window's configuration
 * combo box and keeps the file buttons in step with the selection. The window hands over its
 * refresh slot, which the controller fills with its own RefreshControls, so the settings tree can
 * ask for a new list when the configuration type or material changes. Saving, renaming and deleting
 * are done by the window's buttons; the controller lists, selects and enables.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class MultiConfigController : IMultiConfigController
    {
        private readonly Document _doc;
        private readonly ComboBox _cbConfigs;
        private readonly Button _btSave;
        private readonly Button _btSaveAs;
        private readonly Button _btRename;
        private readonly Button _btDelete;
        private readonly BeamTypesCahce _beamCache;
        private readonly BeamTypesCahce _globalDetails;

        public MultiConfigController(Document doc, ComboBox cbConfigs, Button btSave, Button btSaveAs, Button btRename, Button btDelete,
            BeamTypesCahce beamCache, BeamTypesCahce globalDetails, ref Action<ConfigurationType, StructuralMaterialType> refreshControls)
        {
            _doc = doc;
            _cbConfigs = cbConfigs;
            _btSave = btSave;
            _btSaveAs = btSaveAs;
            _btRename = btRename;
            _btDelete = btDelete;
            _beamCache = beamCache;
            _globalDetails = globalDetails;
            refreshControls = RefreshControls;
        }

        /// <summary>
        /// The configuration the framed element uses; selected when DefaultConfig is not in the list.
        /// </summary>
        public string ActiveConfigName { get; set; }

        /// <summary>
        /// The configuration the window shows; RefreshControls selects it again.
        /// </summary>
        public string DefaultConfig { get; set; }

        /// <summary>
        /// The configuration type the combo box was last filled for.
        /// </summary>
        public ConfigurationType ConfigurationType { get; private set; }

        /// <summary>
        /// Fills the combo box with the repository's configurations of the given type, ordered by name, and
        /// selects DefaultConfig, else ActiveConfigName, else the first one.
        /// </summary>
        public void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = default(StructuralMaterialType))
        {
            ConfigurationType = ct;
            var configurations = WallPlusConfigRepository.GetConfigurationsRepository().Configurations
                .Select(x => x.Item)
                .Where(x => x != null && x.DefaultCommonFramingSettings != null && x.DefaultCommonFramingSettings.ConfigType == ct)
                .OrderBy(x => x.ConfigurationName)
                .ToList();

            _cbConfigs.ItemsSource = configurations;
            _cbConfigs.SelectedItem = configurations.FirstOrDefault(x => x.ConfigurationName == DefaultConfig)
                                      ?? configurations.FirstOrDefault(x => x.ConfigurationName == ActiveConfigName)
                                      ?? configurations.FirstOrDefault();
            SetConfigurationControls();
        }

        /// <summary>
        /// Save, Rename and Delete act on the selected configuration, so they are enabled only when one is
        /// selected; a predefined configuration can be saved as another name but not renamed or deleted.
        /// </summary>
        public void SetConfigurationControls()
        {
            var selected = _cbConfigs.SelectedItem as FrameConfigurationInfo;
            _btSave.IsEnabled = selected != null;
            _btSaveAs.IsEnabled = selected != null || ActiveConfigName != null;
            _btRename.IsEnabled = selected != null && !selected.IsPedefinedConfig;
            _btDelete.IsEnabled = selected != null && !selected.IsPedefinedConfig;
        }

        /// <summary>
        /// Every framing configuration as it is saved now, read again from the configurations' folder rather
        /// than from the cached repository.
        /// </summary>
        public static System.Collections.Generic.List<FrameConfigurationInfo> GetSavedConfigurations(string name, Document doc,
            BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            var repository = new WallPlusConfigRepository(WallPlusConfigRepository.GetConfigurationsRepositoryPath());
            return repository.Configurations?.Select(x => x.Item).Where(x => x != null).ToList()
                   ?? new System.Collections.Generic.List<FrameConfigurationInfo>();
        }

        /// <summary>
        /// Save As with nothing selected copies the configuration the framed element uses.
        /// </summary>
        public FrameConfigurationInfo SaveAsClickedOnNoConfiguration()
        {
            if (string.IsNullOrEmpty(ActiveConfigName))
                return null;
            return WallPlusConfigRepository.GetConfigurationsRepository().GetConfiguration(ActiveConfigName);
        }
    }
}
