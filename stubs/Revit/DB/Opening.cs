// Stands in for Revit's Autodesk.Revit.DB.Opening: a cut in a host.
using System.Collections.Generic;
namespace Autodesk.Revit.DB
{
    public class Opening : Element
    {
        public Element Host { get; set; }

        /// <summary>Stand-in only: the outline of a sketched opening.</summary>
        public CurveArray BoundaryCurves { get; set; }

        /// <summary>Stand-in only: the two corners of a rectangular opening.</summary>
        public IList<XYZ> BoundaryRect { get; set; }

        public bool IsRectBoundary => BoundaryRect != null;
    }
}
