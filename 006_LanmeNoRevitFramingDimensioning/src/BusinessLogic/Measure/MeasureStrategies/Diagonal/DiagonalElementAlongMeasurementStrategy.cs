/*
 * Creates the strategy that measures a diagonal element along its direction. It delegates entirely
 * to the ByDirectionMeasurementStrategyFactory from the Strategy namespace, without a wrapper, so
 * its measurements are not tagged here.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.Common.Searching;
using Autodesk.Revit.DB;
using StrategyFactories = LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy;


namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    public class DiagonalElementAlongMeasurementStrategy : IFactory<IMeasurementStrategy, MeasurementDetailsBase, ElementViewType, MeasureSide>
    {
        private readonly View _view;
        private readonly XYZ _rightDirectionElement;
        private readonly XYZ _upDirectionElement;
        /// <summary>
        /// Forwarded unchanged to the inner factory.
        /// </summary>
        private readonly bool _isSectionMeasurement;

        public DiagonalElementAlongMeasurementStrategy(View view, XYZ rightDirectionElement, XYZ upDirectionElement, bool isSectionMeasurement)
        {
            _view = view;
            _rightDirectionElement = rightDirectionElement;
            _upDirectionElement = upDirectionElement;
            _isSectionMeasurement = isSectionMeasurement;
        }

        public IMeasurementStrategy Create(ElementViewType elementPositionInView, MeasurementDetailsBase measurementDetails, MeasureSide side)
        {
            // The second pair of directions is passed as up then right, the reverse of the across
            // variant. The reference line runs from the origin along the element's right
            // direction, which must have non-zero length for Line.CreateBound to succeed.
            return new StrategyFactories.ByDirectionMeasurementStrategyFactory(_view, 
                                                             _rightDirectionElement, 
                                                             _upDirectionElement,
                                                             _upDirectionElement, 
                                                             _rightDirectionElement,
                                                             Line.CreateBound(XYZ.Zero, _rightDirectionElement),
                                                             _isSectionMeasurement)
                .Create(elementPositionInView, measurementDetails, side);
        }
    }
}
