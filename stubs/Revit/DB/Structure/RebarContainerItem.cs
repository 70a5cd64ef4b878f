// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarContainerItem: one bar set of a container, as set.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarContainerItem
    {
        public IList<Curve> Centerlines { get; set; } = new List<Curve>();

        public Line DistributionPath { get; set; }
        public XYZ Normal { get; set; }

        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius) => Centerlines.ToList();

        public Line GetDistributionPath() => DistributionPath;
    }
}
