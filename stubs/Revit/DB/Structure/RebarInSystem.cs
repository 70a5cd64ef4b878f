// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarInSystem: a bar of an area or path reinforcement, as set.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarInSystem : Element
    {
        public IList<Curve> Centerlines { get; set; } = new List<Curve>();

        public XYZ Normal { get; set; }

        public ElementId RebarShapeId { get; set; } = ElementId.InvalidElementId;

        public Line DistributionPath { get; set; }

        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius) => Centerlines.ToList();

        public Line GetDistributionPath() => DistributionPath;
    }
}
