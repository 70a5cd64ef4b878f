/*
 * The nearest-element tab of a rule: its horizontal and vertical measurements to the nearest
 * element. They tell the tab through its own event aggregator when one of them is switched on or off.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class MeasureNearDetailsWrapper : Base.ModelWrapper<MeasureNearDetailsDetails>
    {
        public MeasureNearDetailsWrapper(MeasureNearDetailsDetails model) : base(model)
        {
            EventAggregator = new EventAggregator();
            HorizontalDetails = new NearestElementMeasurementDetailsWrapper(model.HorizontalDetails, model.ViewType, MeasurementType.Horizontal, EventAggregator);
            VerticalDetails = new NearestElementMeasurementDetailsWrapper(model.VerticalDetails, model.ViewType, MeasurementType.Vertical, EventAggregator);
        }

        public IEventAggregator EventAggregator { get; }

        public ElementViewType ViewType => GetValue<ElementViewType>();

        public NearestElementMeasurementDetailsWrapper HorizontalDetails { get; }
        public NearestElementMeasurementDetailsWrapper VerticalDetails { get; }
    }
}
