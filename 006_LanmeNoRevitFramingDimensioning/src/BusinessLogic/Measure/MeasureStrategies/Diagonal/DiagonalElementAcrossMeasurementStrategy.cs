/*
 * Creates strategies that measure a diagonal element across its direction. It builds a strategy
 * with the ByDirectionMeasurementStrategyFactory from the Strategy namespace, using the element's
 * right and up directions. It then wraps that strategy in DiagonalAcrossMeasurementStrategy so
 * every resulting measurement is tagged.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.Common.Searching;
using Autodesk.Revit.DB;
using StrategyFactories = LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy;


namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    public class DiagonalElementAcrossMeasurementStrategy : IFactory<IMeasurementStrategy, MeasurementDetailsBase, ElementViewType, MeasureSide>
    {
        private readonly View _view;
        private readonly XYZ _rightDirectionElement;
        private readonly XYZ _upDirectionElement;
        /// <summary>
        /// Forwarded unchanged to the inner factory.
        /// </summary>
        private readonly bool _isSectionMeasurement;

        public DiagonalElementAcrossMeasurementStrategy(View view, XYZ rightDirectionElement, XYZ upDirectionElement, bool isSectionMeasurement)
        {
            _view = view;
            _rightDirectionElement = rightDirectionElement;
            _upDirectionElement = upDirectionElement;
            _isSectionMeasurement = isSectionMeasurement;
        }

        public IMeasurementStrategy Create(ElementViewType elementPositionInView, MeasurementDetailsBase measurementDetails, MeasureSide side)
        {
            // Unlike DiagonalElementAlongMeasurementStrategy, the directions are passed in the
            // order right, up, right, up, and the reference line runs from the origin along the up
            // direction. The along variant swaps the second pair and uses the right direction
            // instead. The up direction must have non-zero length, because Line.CreateBound
            // rejects lines that are too short.
            return new DiagonalAcrossMeasurementStrategy(
                new StrategyFactories.ByDirectionMeasurementStrategyFactory(_view, 
                                                  _rightDirectionElement, 
                                                  _upDirectionElement, 
                                                  _rightDirectionElement,
                                                  _upDirectionElement,
                                                  Line.CreateBound(XYZ.Zero, _upDirectionElement),
                                                  _isSectionMeasurement)
                    .Create(elementPositionInView, measurementDetails, side));
        }
    }
}
