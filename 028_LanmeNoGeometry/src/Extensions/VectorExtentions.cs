/*
 * Vector comparisons as extension methods. AreEqual compares X, Y and Z each within the tolerance;
 * AreEqualInAnyDirection also accepts the reversed vector. GetAngleOnPlane measures the angle on
 * a plane given as a Plane, as AngleUtils.GetAngleOnPlane does for a plane normal.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    public static partial class VectorExtentions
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

        /// <summary>Whether the vector runs along the plane's normal, either way.</summary>
        public static bool AreEqualInAnyDirection(this XYZ v, Plane plane, double tolerance = 0.0001) => plane != null && AreEqualInAnyDirection(v, plane.Normal, tolerance);

        /// <summary>Whether other lies to the left of vector, seen from the side the plane's normal points to.</summary>
        public static bool IsOnLeft(this XYZ vector, XYZ other, Plane plane) => vector.CrossProduct(other).DotProduct(plane.Normal) > 0;

        /// <summary>The vector from p0 to p1.</summary>
        public static XYZ GetVector(XYZ p0, XYZ p1) => VectorUtils.GetVector(p0, p1);

        /// <summary>Whether the vector points the way the plane's normal does (a positive dot product).</summary>
        public static bool IsVectorPointingToPlaneDirection(this XYZ v, Plane plane) => v.DotProduct(plane.Normal) > 0;
    }
}
