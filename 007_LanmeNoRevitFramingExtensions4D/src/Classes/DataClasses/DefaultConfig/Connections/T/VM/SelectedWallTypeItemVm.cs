/*
 * View model for one selectable wall type. It publishes itself on a Prism event whenever an
 * IsSelected change notification fires, so subscribers hear of both selections and deselections.
 */
using System.ComponentModel;
using Prism.Events;
using Tallenex.Revit.Framing4D.UI.ViewModels;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM
{
    public class SelectedWallTypeItemVm : SelectItemModel<HostObjAttributesInfoExtended>
    {
        private readonly IEventAggregator _eventAggregator;

        public SelectedWallTypeItemVm(HostObjAttributesInfoExtended item, bool isSelected, IEventAggregator eventAggregator) : base(item, isSelected)
        {
            _eventAggregator = eventAggregator;

            // Subscribing in the constructor means every change notification raised after
            // construction reaches the handler, including those raised by the base class.
            PropertyChanged += ItemOnPropertyChanged;
        }

        public bool IsAllowedForSelection { get; set; } = true;

        private void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsSelected changes are published; the payload is the sender cast with as, so it
            // is null if the sender is another type.
            if (e.PropertyName == nameof(IsSelected))
                _eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>()
                    .Publish(sender as SelectedWallTypeItemVm);
        }
    }
}
