/*
 * Creates the strategy for the Default diagonal mode, a DiagonalElementMeasurementStrategy bound
 * to the view given at construction.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.Common.Searching;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    /// <summary>
    /// The factory that creates the strategies that measure diagonal with the "Default" mode
    /// </summary>
    public class DiagonalElementDefaultMeasuringStrategyFactory : IFactory<IMeasurementStrategy, MeasurementDetailsBase, ElementViewType, MeasureSide>
    {
        private readonly View _view;

        public DiagonalElementDefaultMeasuringStrategyFactory(View view)
        {
            _view = view;
        }

        /// <summary>
        /// The strategy's side comes from measurementDetails.MeasurementsSide; the measureFromSide
        /// and elementPositionInView arguments do not influence it, and a new strategy is built on
        /// each call.
        /// </summary>
        public IMeasurementStrategy Create(ElementViewType elementPositionInView, MeasurementDetailsBase measurementDetails, MeasureSide measureFromSide)
        {
            return new DiagonalElementMeasurementStrategy(measurementDetails.MeasurementsSide, _view);
        }
    }
}
