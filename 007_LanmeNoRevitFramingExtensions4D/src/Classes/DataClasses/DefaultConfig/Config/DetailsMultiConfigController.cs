/*
 * Lists the named frame-detail configurations in the window's configuration combo box and keeps
 * the file buttons in step with the selection, like MultiConfigController does for framing
 * configurations. The list comes from the details repository the window was opened with; the
 * configuration used last is selected when the window has no default yet. The window hands over
 * its refresh slot, which the controller fills with its own RefreshControls.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class DetailsMultiConfigController : IMultiConfigController
    {
        private readonly IBindCondigurationToFramingWindow _window;
        private readonly FrameDetailsConfigurationRepository _repository;
        private readonly Func<string> _getLastUsedConfigurationName;
        private readonly ComboBox _cbConfigs;
        private readonly Button _btSave;
        private readonly Button _btSaveAs;
        private readonly Button _btRename;
        private readonly Button _btDelete;

        public DetailsMultiConfigController(IBindCondigurationToFramingWindow window, FrameDetailsConfigurationRepository repository,
            Func<string> getLastUsedConfigurationName, Document doc, ComboBox cbConfigs, Button btSave, Button btSaveAs, Button btRename,
            Button btDelete, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, ref Action<ConfigurationType, StructuralMaterialType> refreshControls)
        {
            _window = window;
            _repository = repository;
            _getLastUsedConfigurationName = getLastUsedConfigurationName;
            _cbConfigs = cbConfigs;
            _btSave = btSave;
            _btSaveAs = btSaveAs;
            _btRename = btRename;
            _btDelete = btDelete;
            refreshControls = RefreshControls;
        }

        public string ActiveConfigName { get; set; }

        public string DefaultConfig { get; set; }

        /// <summary>
        /// Fills the combo box with the repository's configurations, ordered by name, and selects DefaultConfig,
        /// else the one used last, else the first one.
        /// </summary>
        public void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = default(StructuralMaterialType))
        {
            var configurations = _repository?.Configurations?
                .Select(x => x.Item)
                .Where(x => x != null)
                .OrderBy(x => x.ConfigurationName)
                .ToList() ?? new System.Collections.Generic.List<FrameDetailsConfiguration>();

            string lastUsed = _getLastUsedConfigurationName?.Invoke();
            _cbConfigs.ItemsSource = configurations;
            _cbConfigs.SelectedItem = configurations.FirstOrDefault(x => x.ConfigurationName == DefaultConfig)
                                      ?? configurations.FirstOrDefault(x => x.ConfigurationName == lastUsed)
                                      ?? configurations.FirstOrDefault();
            SetConfigurationControls();
        }

        /// <summary>
        /// Save, Rename and Delete act on the selected configuration; a predefined one can only be saved as another name.
        /// </summary>
        public void SetConfigurationControls()
        {
            var selected = GetCurrentlySelectedConfiguration();
            _btSave.IsEnabled = selected != null;
            _btSaveAs.IsEnabled = selected != null;
            _btRename.IsEnabled = selected != null && !selected.IsPedefinedConfig;
            _btDelete.IsEnabled = selected != null && !selected.IsPedefinedConfig;
        }

        public FrameDetailsConfiguration GetCurrentlySelectedConfiguration()
        {
            return _cbConfigs.SelectedItem as FrameDetailsConfiguration;
        }

        /// <summary>
        /// The window changed whether details follow frame updates: the selected configuration takes the
        /// setting and can be saved with it.
        /// </summary>
        public void UpdateDetailsWithFrameUpdateChanged(bool value)
        {
            var selected = GetCurrentlySelectedConfiguration();
            if (selected == null)
                return;
            selected.UpdateDetailsWithFrameUpdate = value;
            _btSave.IsEnabled = true;
        }
    }
}
