/*
 * Wraps a FinkedFramingConfiguration for the override view and builds two child view models over
 * the same model instance. One is a combo box for its configuration type; the other is a
 * FramingConfigurationsVm fed from the configurations repository. Both children receive the same
 * event aggregator, so the type-change event the combo box publishes goes out on the aggregator
 * they share.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Wpf.Extensions.Model;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    public class FinkedFramingConfigurationVm : SimpleModelWrapper<FinkedFramingConfiguration>
    {
        public FrameConfigurationTypeComboboxVm FrameConfigurationTypeVm { get; set; }
        public FramingConfigurationsVm ConfigurationVm { get; set; }
        private readonly IEventAggregator _eventAggregator;

        public FinkedFramingConfigurationVm(FinkedFramingConfiguration model, IEventAggregator eventAggregator) : base(model)
        {
            // Assigned before Init, because Init hands it to both child view models.
            _eventAggregator = eventAggregator;
            Init();
        }

        private void Init()
        {
            var repository = WallPlusConfigRepository.GetConfigurationsRepository();
            // Called on the repository before it is passed to FramingConfigurationsVm.
            repository.GetConfigBaseInfo();
            FrameConfigurationTypeVm = new FrameConfigurationTypeComboboxVm(Model, _eventAggregator);
            ConfigurationVm = new FramingConfigurationsVm(Model, repository, _eventAggregator);
        }

    }
}
