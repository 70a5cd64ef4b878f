/*
 * Measures the overall length of all the diagonal elements of a view tab together, along their
 * own right direction, on the sides the details ask for. Each measurement is tagged
 * "DiagonalTotalInTab", so it is offset on its own and not joined to a host.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    public class DiagonalTotalElementsMeasurementStrategy : IMeasurementStrategy
    {
        private readonly MeasurementDetailsBase _measurementDetails;
        private readonly XYZ _rightDirection;
        private readonly XYZ _upDirection;

        public DiagonalTotalElementsMeasurementStrategy(MeasurementDetailsBase measurementDetails, XYZ rightDirection, XYZ upDirection)
        {
            _measurementDetails = measurementDetails;
            _rightDirection = rightDirection;
            _upDirection = upDirection;
        }

        public IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            var measured = measurables.ToList();
            if (measured.Count == 0)
            {
                return new List<Measurement>();
            }

            var system = new ElementsSystemMeasure(measured, _rightDirection, _upDirection);
            var measurements = new LengthMeasurementStrategy(_measurementDetails.MeasurementsSide).Measure(new List<ElementMeasureBase> { system });
            foreach (var measurement in measurements)
            {
                measurement.Tag = "DiagonalTotalInTab";
            }

            return measurements;
        }
    }
}
