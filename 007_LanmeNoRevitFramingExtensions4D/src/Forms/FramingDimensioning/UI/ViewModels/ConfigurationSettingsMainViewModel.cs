/*
 * The settings that hold for all rules of the dimensioning configuration selected in the tree
 * window (the base offsets of the dimension lines and the overall totals). It follows the
 * selection: each MeasureConfigurationChangeEvent shows the newly selected configuration's
 * settings.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public class ConfigurationSettingsMainViewModel : ViewModelBaseForDetails
    {
        private MeasureConfigurationSettingsWrapper _settings;

        public ConfigurationSettingsMainViewModel(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(ConfigurationChanged);
        }

        public MeasureConfigurationSettingsWrapper Settings
        {
            get { return _settings; }
            private set
            {
                _settings = value;
                OnPropertyChanged(nameof(Settings));
            }
        }

        private void ConfigurationChanged(MeasureConfigurationWrapper configuration)
        {
            Settings = configuration?.Settings;
        }
    }
}
