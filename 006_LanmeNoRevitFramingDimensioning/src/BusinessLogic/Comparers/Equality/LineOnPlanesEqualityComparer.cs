using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Treats two lines as equal when their ends, projected onto the given planes, are the same
    /// two points, in either order. Every line has the same hash code, so hashed collections fall
    /// back to Equals.
    /// </summary>
    public class LineOnPlanesEqualityComparer : IEqualityComparer<Line>
    {
        private readonly PointOnPlanesEqualityComparer _pointComparer;

        public LineOnPlanesEqualityComparer(IEnumerable<Plane> planes)
        {
            _pointComparer = new PointOnPlanesEqualityComparer(planes);
        }

        public bool Equals(Line x, Line y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            var (x0, x1, y0, y1) = (x.GetEndPoint(0), x.GetEndPoint(1), y.GetEndPoint(0), y.GetEndPoint(1));
            return (_pointComparer.Equals(x0, y0) && _pointComparer.Equals(x1, y1))
                || (_pointComparer.Equals(x0, y1) && _pointComparer.Equals(x1, y0));
        }

        public int GetHashCode(Line obj)
        {
            return 0;
        }
    }
}
