/*
 * Vector comparisons as extension methods. AreEqual compares X, Y and Z each within the tolerance;
 * AreEqualInAnyDirection also accepts the reversed vector. GetAngleOnPlane measures the angle on
 * a plane given as a Plane, as AngleUtils.GetAngleOnPlane does for a plane normal.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    public static class VectorExtentions
    {
        public static bool AreEqual(this XYZ v, XYZ other, double tolerance = 0.0001)
        {
            return PointUtils.IsTwoPointsEqualByDoubleComparison(v, other, tolerance);
        }

        public static bool AreEqualInAnyDirection(this XYZ v, XYZ other, double tolerance = 0.0001)
        {
            return v != null && other != null && (v.AreEqual(other, tolerance) || v.AreEqual(other.Negate(), tolerance));
        }

        public static double GetAngleOnPlane(this XYZ v, XYZ to, Plane plane, bool returnMin = false,
            bool return0if180 = false, bool return90if270 = false)
        {
            return AngleUtils.GetAngleOnPlane(v, to, plane.Normal, returnMin, return0if180, return90if270);
        }
    }
}
