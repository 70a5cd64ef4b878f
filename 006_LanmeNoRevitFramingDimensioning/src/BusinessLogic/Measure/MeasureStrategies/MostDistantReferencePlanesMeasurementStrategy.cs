/*
 * Narrows the reference-plane strategy to lines whose reference the family instance reports as a
 * named reference plane. Construction passes straight to the base. Because the most-distant switch
 * is inherited, an element with more than two such planes is cut down to its two outermost.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class MostDistantReferencePlanesMeasurementStrategy : ReferencePlanesMeasurementStrategy
    {
        public MostDistantReferencePlanesMeasurementStrategy(
            XYZ measureDirection,
            XYZ measureOrderDirection,
            View view = null,
            bool isMeasuringTotal = false,
            bool isSectionMeasurement = false) :
            base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
        {
        }

        protected override List<(Line, (Transform Transform, XYZ MeasureViewDirection))> GetReferencePlaneLines(IEnumerable<(Line, (Transform Transform, XYZ MeasureViewDirection))> lines, FamilyInstance fi)
        {
            return lines.Where(x => fi.GetReferenceType(((Curve)x.Item1).Reference).IsNamedReferencePlane()).ToList();
        }
    }
}
