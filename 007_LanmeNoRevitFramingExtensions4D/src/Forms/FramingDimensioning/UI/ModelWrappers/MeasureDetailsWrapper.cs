/*
 * One view tab of a rule (the elements lying horizontal, vertical, cut, diagonal or parallel in
 * the view): its five measurements and its grouping. The tab's measurements tell it through its own
 * event aggregator when one of them is switched on or off.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class MeasureDetailsWrapper : Base.ModelWrapper<MeasureDetails>
    {
        public MeasureDetailsWrapper(MeasureDetails model) : base(model)
        {
            EventAggregator = new EventAggregator();
            HorizontalDetails = new MeasurementDetailsWrapper(model.HorizontalDetails, model.ViewType, MeasurementType.Horizontal, EventAggregator);
            VerticalDetails = new MeasurementDetailsWrapper(model.VerticalDetails, model.ViewType, MeasurementType.Vertical, EventAggregator);
            LengthDetails = new MeasurementDetailsWrapper(model.LengthDetails, model.ViewType, MeasurementType.Diagonal, EventAggregator);
            DiagonalAcrossDetails = new MeasurementDetailsWrapper(model.DiagonalAcrossDetails, model.ViewType, MeasurementType.DiagonalAcross, EventAggregator);
            TotalDiagonalDetails = new MeasurementDetailsWrapper(model.TotalDiagonalDetails, model.ViewType, MeasurementType.Diagonal, EventAggregator);
            Grouping = new GroupingConfigurationWrapper(model.Grouping);
        }

        public IEventAggregator EventAggregator { get; }

        public ElementViewType ViewType => GetValue<ElementViewType>();

        public MeasurementDetailsWrapper HorizontalDetails { get; }
        public MeasurementDetailsWrapper VerticalDetails { get; }
        public MeasurementDetailsWrapper LengthDetails { get; }
        public MeasurementDetailsWrapper DiagonalAcrossDetails { get; }
        public MeasurementDetailsWrapper TotalDiagonalDetails { get; }

        public GroupingConfigurationWrapper Grouping { get; }
    }
}
