// Stands in for Revit's Autodesk.Revit.DB.CurtainGridLine: a grid line of a curtain grid, with its full curve
// and segments as they were set; removing a segment takes it from the existing ones.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CurtainGridLine : Element
    {
        public bool IsUGridLine { get; set; }

        public Curve FullCurve { get; set; }

        public CurveArray AllSegmentCurves { get; set; } = new CurveArray();

        public CurveArray ExistingSegmentCurves { get; set; } = new CurveArray();

        public void RemoveSegment(Curve curveToRemove)
        {
            var kept = ExistingSegmentCurves.Cast<Curve>().Where(c => !ReferenceEquals(c, curveToRemove)).ToList();
            ExistingSegmentCurves = new CurveArray();
            kept.ForEach(ExistingSegmentCurves.Append);
        }
    }
}
