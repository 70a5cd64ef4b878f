/*
 * Treats two points as equal when each of X, Y and Z differ by less than 0.0001 (see
 * PointUtils.IsTwoPointsEqualByDoubleComparison). Every point has the same hash code, since points
 * within the tolerance of each other may round to different values; Distinct and HashSet then
 * fall back to Equals.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Geometry.Comparers
{
    public class XYZEqualityComparer : IEqualityComparer<XYZ>
    {
        public bool Equals(XYZ x, XYZ y)
        {
            return PointUtils.IsTwoPointsEqualByDoubleComparison(x, y);
        }

        public int GetHashCode(XYZ obj)
        {
            return 0;
        }
    }
}
