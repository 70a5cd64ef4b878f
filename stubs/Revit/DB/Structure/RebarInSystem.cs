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
        public double MaxSpacing { get; set; }
        /// <summary>The area or path reinforcement the bar set belongs to.</summary>
        public ElementId SystemId { get; set; } = ElementId.InvalidElementId;
        /// <summary>Stand-in only: the views the bar set is shown solid in.</summary>
        public HashSet<ElementId> SolidInViews { get; } = new HashSet<ElementId>();
        /// <summary>Stand-in only: the views the bar set is shown unobscured in.</summary>
        public HashSet<ElementId> UnobscuredInViews { get; } = new HashSet<ElementId>();
        public void SetSolidInView(View view, bool solid) { if (solid) SolidInViews.Add(view.Id); else SolidInViews.Remove(view.Id); }
        public void SetUnobscuredInView(View view, bool unobscured) { if (unobscured) UnobscuredInViews.Add(view.Id); else UnobscuredInViews.Remove(view.Id); }

        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius) => Centerlines.ToList();

        public Line GetDistributionPath() => DistributionPath;
    }
}
