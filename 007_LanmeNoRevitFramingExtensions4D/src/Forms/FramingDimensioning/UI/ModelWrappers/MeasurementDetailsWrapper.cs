/*
 * One measurement of a rule's view tab (horizontal, vertical, along, across or total diagonal) for
 * the view: the view and measurement type come from where it sits in the tab, and switching Measure
 * is told to the tab through its event aggregator so the tab header can recolour.
 */
using LanmeNo.Common.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using LanmeNo.WorkshopDrawings.TextNote;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class MeasurementDetailsWrapper : Base.ModelWrapper<MeasurementDetails>
    {
        private readonly IEventAggregator _eventAggregator;

        public MeasurementDetailsWrapper(MeasurementDetails model, ElementViewType viewType, MeasurementType measurementType,
            IEventAggregator eventAggregator) : base(model)
        {
            ViewType = viewType;
            MeasurementType = measurementType;
            _eventAggregator = eventAggregator;
        }

        public ElementViewType ViewType { get; }

        public MeasurementType MeasurementType { get; }

        public bool Measure
        {
            get { return GetValue<bool>(); }
            set
            {
                SetValue(value);
                _eventAggregator?.GetEvent<MeasureSettingChanged>().Publish(value);
            }
        }

        public DisplayModel DimensionType
        {
            get { return GetValue<DisplayModel>(); }
            set { SetValue(value); }
        }

        public TextNoteText TextNoteText => Model.TextNoteText;
    }
}
