// Stands in for Revit's Autodesk.Revit.DB.IntersectionResult: a point found by projecting or intersecting.
namespace Autodesk.Revit.DB
{
    public class IntersectionResult
    {
        public IntersectionResult() { }

        internal IntersectionResult(XYZ point, double parameter, double distance)
        {
            XYZPoint = point;
            Parameter = parameter;
            Distance = distance;
        }

        public XYZ XYZPoint { get; internal set; }

        /// <summary>The raw parameter on the curve, for a curve result.</summary>
        public double Parameter { get; internal set; }

        public double Distance { get; internal set; }

        /// <summary>The (u, v) on a face, or for two curves the raw parameters on each.</summary>
        public UV UVPoint { get; internal set; }
    }
}
