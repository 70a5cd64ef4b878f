// Stands in for Revit's Autodesk.Revit.DB.PartMakerMethodToDivideVolumes: how a part maker divides its parts (the sketch
// curves and sketch plane, the gap between the pieces and the division profile and how it is laid).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PartMakerMethodToDivideVolumes
    {
        private readonly List<Curve> _sketchCurves;

        internal PartMakerMethodToDivideVolumes(IEnumerable<Curve> sketchCurves, ElementId sketchPlaneId)
        {
            _sketchCurves = sketchCurves?.ToList() ?? new List<Curve>();
            SketchPlaneId = sketchPlaneId;
        }

        public ElementId SketchPlaneId { get; }

        public double DivisionGap { get; set; }

        public ElementId ProfileType { get; set; } = ElementId.InvalidElementId;

        public PartEdgeConditionOrientation ProfileMatch { get; set; } = PartEdgeConditionOrientation.Normal;

        public bool ProfileFlipAcross { get; set; }

        public bool ProfileFlipAlong { get; set; }

        public void GetSketchCurves(out IList<Curve> curves) => curves = _sketchCurves.ToList();
    }
}
