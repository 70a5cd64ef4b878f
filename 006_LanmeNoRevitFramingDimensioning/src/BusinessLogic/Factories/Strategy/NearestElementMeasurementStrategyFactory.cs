/*
 * Makes the strategy that measures a nearest element on the side picked for it, with the same
 * directions as the measurement of the element it is nearest to.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy
{
    public class NearestElementMeasurementStrategyFactory : ByDirectionMeasurementStrategyFactory
    {
        public NearestElementMeasurementStrategyFactory(View view,
            XYZ rightDirection,
            XYZ upDirection,
            XYZ measureDirection,
            XYZ measureOrderDirection,
            Line measureOrderLine,
            bool isSectionMeasurement)
            : base(view, rightDirection, upDirection, measureDirection, measureOrderDirection, measureOrderLine, isSectionMeasurement)
        {
        }
    }
}
