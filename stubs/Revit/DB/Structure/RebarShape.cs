// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarShape: a bar shape type.
using System.Collections.Generic;
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShape : ElementType
    {
        public RebarStyle RebarStyle { get; set; }

        /// <summary>Whether the shape is a single straight segment.</summary>
        public bool SimpleLine { get; set; }

        /// <summary>Stand-in only: the curves the shape is drawn with in the browser.</summary>
        public IList<Curve> CurvesForBrowser { get; set; } = new List<Curve>();

        public IList<Curve> GetCurvesForBrowser() => CurvesForBrowser;
    }
}
