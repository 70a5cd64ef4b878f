/*
 * Chooses, for the side a dimension group measures on, the strategy that finds the references:
 * reference planes of the chosen kind, the element's reference lines, rebar center lines, the
 * layers of a wall's compound structure, or otherwise the element's faces as seen in the view
 * (falling back to its model lines when it has no faces). Every strategy measures along the order
 * direction and offsets to the measure direction; the order line carries the order direction to
 * the face strategy.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy
{
    /// <summary>
    /// Every strategy this factory makes gets the same view and directions captured at
    /// construction, so one factory serves one dimension group of one tab. For a horizontal group
    /// the builder passes the view's up direction as the measure direction and its right direction
    /// as the order direction, so references are ordered left to right and the line is offset
    /// upward; a vertical group swaps the two.
    /// </summary>
    public class ByDirectionMeasurementStrategyFactory : IFactory<IMeasurementStrategy, MeasurementDetailsBase, ElementViewType, MeasureSide>
    {
        /// <summary>
        /// Only the face strategy uses the right and up directions and the order line; the other
        /// strategies get the view and the measure and order directions.
        /// </summary>
        private readonly View _view;
        private readonly XYZ _rightDirection;
        private readonly XYZ _upDirection;
        private readonly XYZ _measureDirection;
        private readonly XYZ _measureOrderDirection;
        private readonly Line _measureOrderLine;
        /// <summary>
        /// Tells the strategies whether the tab is a section view; the rebar strategy for a cut
        /// element ignores it.
        /// </summary>
        private readonly bool _isSectionMeasurement;

        public ByDirectionMeasurementStrategyFactory(View view,
            XYZ rightDirection,
            XYZ upDirection,
            XYZ measureDirection,
            XYZ measureOrderDirection,
            Line measureOrderLine,
            bool isSectionMeasurement)
        {
            _view = view;
            _rightDirection = rightDirection;
            _upDirection = upDirection;
            _measureDirection = measureDirection;
            _measureOrderDirection = measureOrderDirection;
            _measureOrderLine = measureOrderLine;
            _isSectionMeasurement = isSectionMeasurement;
        }

        /// <summary>
        /// The side alone picks the strategy, except for rebar centers, where the element's
        /// position in the view also counts. The switch returns for each side it names, so only the
        /// sides it leaves out reach the checks below.
        /// </summary>
        public virtual IMeasurementStrategy Create(ElementViewType elementPositionInView, MeasurementDetailsBase measurementDetails, MeasureSide side)
        {
            switch (side)
            {
                case MeasureSide.MostOutsideReferencePlanes:
                    return new MostDistantReferencePlanesMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement);
                case MeasureSide.CenterReferencePlanes:
                    return new CenterReferencePlaneMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement);
                case MeasureSide.LeftReferencePlane:
                    return new LeftReferencePlaneMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement);
                case MeasureSide.RightReferencePlane:
                    return new RightReferencePlaneMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement);
                case MeasureSide.BottomReferencePlane:
                    return new BottomReferencePlaneMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement);
                case MeasureSide.TopReferencePlane:
                    return new TopReferencePlaneMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement);
                case MeasureSide.SdimReferencePlane:
                    return new SdimReferencePlaneMeasurementStrategy(null, _measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement);
                case MeasureSide.ReferenceLines:
                    return new ModelLineMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement);
                case MeasureSide.RebarCenter:
                    // Rebar needs a different strategy for each way it can lie in the view, so it
                    // is handed on with the position.
                    return CreateRebarStrategy(elementPositionInView);
            }

            // This test must come before the face fallback, or a compound-structure layer side
            // would be measured as a plain face.
            if (side.IsWallCompoundStructure())
            {
                return new WallCompoundStructureMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, side);
            }

            // The model-line strategy built here has the same directions as the face strategy, so
            // an element with no faces is still measured along the same line.
            return new ViewMeasurmentStrategy(side, _view, _rightDirection, _upDirection, _measureDirection, _measureOrderLine,
                new ModelLineMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement));
        }

        /// <summary>
        /// Parallel-section and section positions get their own center-line strategies; horizontal,
        /// vertical and any other position share the general rebar strategy.
        /// </summary>
        private IMeasurementStrategy CreateRebarStrategy(ElementViewType elementPositionInView)
        {
            if (elementPositionInView == ElementViewType.ParallelSection)
            {
                return new RebarParallelSectionCenterLineMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement);
            }

            if (elementPositionInView == ElementViewType.Section)
            {
                // The cut-rebar strategy is always told it works in a section, whatever the tab's
                // own flag says.
                return new RebarSectionCenterLineMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, true);
            }

            return new RebarMeasurementStrategy(_measureDirection, _measureOrderDirection, _view, false, _isSectionMeasurement);
        }
    }
}
