/*
 * A factory that always yields a DiagonalTotalElementsMeasurementStrategy, built from the
 * measurement details and the right and up directions captured at construction.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.Common.Searching;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    public class ByDirectionMeasurementStrategyFactory : IFactory<IMeasurementStrategy, MeasurementDetailsBase, ElementViewType, MeasureSide>
    {
        private readonly XYZ _xDirectionByView;
        private readonly XYZ _yDirectionByView;
        private readonly View _view;

        public ByDirectionMeasurementStrategyFactory(View view, XYZ elementsRightDirection, XYZ elementsUpDirection)
        {
            _view = view;
            // The element's own directions, not the view's axes, are stored as the x and y
            // directions that are passed on to each strategy.
            _xDirectionByView = elementsRightDirection;
            _yDirectionByView = elementsUpDirection;
        }

        /// <summary>
        /// The element position and measure side arguments do not affect the result; every call
        /// creates a new strategy that shares the same two directions.
        /// </summary>
        public IMeasurementStrategy Create(ElementViewType elementPositionInView, MeasurementDetailsBase measurementDetails, MeasureSide measureFromSide)
        {
            return new DiagonalTotalElementsMeasurementStrategy(measurementDetails, 
                _xDirectionByView, 
                _yDirectionByView);
        }
    }
}
