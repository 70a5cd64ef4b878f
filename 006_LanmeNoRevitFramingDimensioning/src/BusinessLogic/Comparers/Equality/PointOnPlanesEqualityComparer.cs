using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Treats two points as equal when their projections onto the given planes, taken one plane
    /// after the other, are equal points; points that differ only across those planes merge. Every
    /// point has the same hash code, so hashed collections fall back to Equals.
    /// </summary>
    public class PointOnPlanesEqualityComparer : IEqualityComparer<XYZ>
    {
        private readonly IEnumerable<Plane> _planes;
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer = new PointEqualityComparer();

        public PointOnPlanesEqualityComparer(IEnumerable<Plane> planes)
        {
            _planes = planes;
        }

        public XYZ GetProjected(XYZ point)
        {
            var projected = point;
            foreach (var plane in _planes)
            {
                projected = plane.Project(projected);
            }

            return projected;
        }

        public bool Equals(XYZ x, XYZ y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            return _pointEqualityComparer.Equals(GetProjected(x), GetProjected(y));
        }

        public int GetHashCode(XYZ obj)
        {
            return 0;
        }
    }
}
