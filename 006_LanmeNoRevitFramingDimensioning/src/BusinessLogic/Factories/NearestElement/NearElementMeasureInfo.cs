/*
 * Holds the measurables found near an element, each paired with the strategy that measures it. It
 * also holds the manager that hands out offsets for dimensions sharing a position. Near starts as
 * an empty list rather than null.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    public class NearElementMeasureInfo
    {
        public SameNearestElementMoveToSidesManager MoveToSideManager { get; set; }

        public List<MeasurableAndMeasurementStrategy> Near { get; set; } = new List<MeasurableAndMeasurementStrategy>();

        public class MeasurableAndMeasurementStrategy
        {
            public ElementWithFaceMeasure Measurable { get; set; }

            public IMeasurementStrategy MeasurementStrategy { get; set; }
        }
    }
}
