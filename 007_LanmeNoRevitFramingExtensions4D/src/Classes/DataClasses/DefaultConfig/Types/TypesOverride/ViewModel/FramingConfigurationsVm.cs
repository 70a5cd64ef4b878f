/*
 * The combo box of the framing configurations a linked configuration can name: those of the
 * repository whose type is the linked configuration's type, by name; filled again when that type
 * changes. The choice is kept on the model (GUID and name).
 */
using System.Collections.ObjectModel;
using System.Linq;
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.UI.DisplayModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using Prism.Events;
using Tallenex.Revit.Framing4D.UI.ViewModels;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    /// <summary>
    /// Lists the repository's framing configurations of the model's configuration type, sorted by
    /// name, as combo box items keyed by GUID, and fills the list again each time the type-changed
    /// event is published. The choice lives only on the model: the getter looks for the stored GUID
    /// among the current items, so after a type change it reads null while the model keeps the old
    /// GUID and name.
    /// </summary>
    public class FramingConfigurationsVm : ComboBoxVm<FrameConfigurationBase>
    {
        private readonly FinkedFramingConfiguration _model;
        private readonly WallPlusConfigRepository _repository;

        public FramingConfigurationsVm(FinkedFramingConfiguration model, WallPlusConfigRepository repository, IEventAggregator eventAggregator)
        {
            _model = model;
            _repository = repository;
            Fill();
            // Without an aggregator the list is filled once, by the line above, and never again.
            eventAggregator?.GetEvent<OnFrameOverrideFrameConfigurationTypeChanged>().Subscribe(Fill);
        }

        private void Fill()
        {
            // Without a repository the list is simply empty.
            var configurations = _repository?.GetConfigBaseInfo() ?? new System.Collections.Generic.List<FrameConfigurationBase>();
            AvailableItems = new ObservableCollection<DisplayModel<FrameConfigurationBase>>(configurations
                .Where(x => x != null && x.Ct == _model.FrameConfigurationType)
                .OrderBy(x => x.Name)
                .Select(x => new DisplayModel<FrameConfigurationBase>(x.Guid, x.DisplayName ?? x.Name, x)));
            // Raised after every fill because the getter's answer depends on the new items.
            OnPropertyChanged(nameof(CurrentItem));
        }

        public override FrameConfigurationBase CurrentItem
        {
            get => AvailableItems.FirstOrDefault(x => x.Value?.Guid == _model.ConfigurationGuid)?.Value;
            set
            {
                // Choosing null clears both GUID and name to empty strings.
                _model.ConfigurationGuid = value?.Guid ?? string.Empty;
                _model.ConfigurationName = value?.Name ?? string.Empty;
                OnPropertyChanged(nameof(CurrentItem));
            }
        }
    }
}
