/*
 * Backs a combo box that chooses the ConfigurationType of one FinkedFramingConfiguration. The
 * options are built once, at construction, from the globally available configuration types. The
 * selection is stored directly on the model rather than in the view model, so the combo box always
 * shows the model's value. Each assignment notifies the view and broadcasts a change event through
 * the shared Prism event aggregator.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.UI.DisplayModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using LanmeNo.Wpf.Extensions.Model;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    public class FrameConfigurationTypeComboboxVm : ComboBoxVm<ConfigurationType>
    {
        private readonly FinkedFramingConfiguration _model;
        private readonly IEventAggregator _eventAggregator;

        public FrameConfigurationTypeComboboxVm(FinkedFramingConfiguration model, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _model = model;
            Init();
        }

        private void Init()
        {
            // Each type becomes a DisplayModel holding its ToString text, its multilanguage string
            // and the value itself, and the list is sorted by Name.
            AvailableItems = new ObservableCollection<DisplayModel<ConfigurationType>>(GLOBAL_SETTINGS.GetAvailableConfigurationTypes().Select(ct=> new DisplayModel<ConfigurationType>(ct.ToString(), ct.GetMultilanguageString(), ct)).OrderBy(x=>x.Name));
        }

        public override ConfigurationType CurrentItem
        {
            get {return _model.FrameConfigurationType; }
            set
            {
                _model.FrameConfigurationType = value;
                OnPropertyChanged(nameof(CurrentItem));
                // Published on every assignment, even when the new value equals the current one,
                // because the setter does not compare them.
                _eventAggregator.GetEvent<OnFrameOverrideFrameConfigurationTypeChanged>().Publish();
            }
        }
    }
}
