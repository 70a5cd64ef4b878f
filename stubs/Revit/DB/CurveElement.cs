// Stands in for Revit's Autodesk.Revit.DB.CurveElement.
using System.Collections.Generic;
namespace Autodesk.Revit.DB
{
    public class CurveElement : Element
    {
        public Curve GeometryCurve { get; set; }

        public SketchPlane SketchPlane { get; set; }

        public Element LineStyle { get; set; }

        /// <summary>Stand-in only: the line styles returned by GetLineStyleIds.</summary>
        public ICollection<ElementId> LineStyleIds { get; set; } = new List<ElementId>();

        public ICollection<ElementId> GetLineStyleIds() => new List<ElementId>(LineStyleIds);
    }
}
