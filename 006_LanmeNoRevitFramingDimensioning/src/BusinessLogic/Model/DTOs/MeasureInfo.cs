using System.Collections.Generic;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class MeasureInfo
    {
        public MeasureInfo(MeasurementDetailsBase measurementDetails, IMeasurementStrategy measruementStrategy,
            IMeasurementJoinStrategy measurementJoinStrategy, IEqualityComparer<Element> elementEqualityComparer,
            ElementViewType elementPositionInView, View view, bool isVertical, MeasurementType measurementType)
        {
            this.MeasurementDetails = measurementDetails;
            this.MeasurementStrategy = measruementStrategy;
            this.MeasurementJoinStrategy = measurementJoinStrategy;
            this.ElementEqualityComparer = elementEqualityComparer;
            this.ElementPositionInView = elementPositionInView;
            this.MeasurementType = measurementType;
            this.IsVertical = isVertical;
        }

        public ElementViewType ElementPositionInView { get; set; }

        public MeasurementType MeasurementType { get; set; }

        /// <summary>
        /// Gets details on which measurement will be created.
        /// </summary>
        /// <value>
        /// Details on which measurements will be created.
        /// </value>
        public MeasurementDetailsBase MeasurementDetails { get; private set; }

        /// <summary>
        /// Gets the measurement strategy.
        /// </summary>
        /// <value>
        /// The measurement strategy.
        /// </value>
        public IMeasurementStrategy MeasurementStrategy { get; private set; }

        /// <summary>
        /// Gets the measurement join strategy.
        /// </summary>
        /// <value>
        /// The measurement join strategy.
        /// </value>
        public IMeasurementJoinStrategy MeasurementJoinStrategy { get; private set; }

        /// <summary>
        /// Gets the element comparer.
        /// </summary>
        /// <value>
        /// The element comparer.
        /// </value>
        public IEqualityComparer<Element> ElementEqualityComparer { get; private set; }

        public NearestElementMeasurementStrategyFactory NearestElementMeasurementStrategyFactory { get; set; }

        public bool IsVertical { get; set; }
    }
}
