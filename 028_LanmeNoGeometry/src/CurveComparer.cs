/*
 * Lets curves be used as keys in hashed sets by their geometry rather than by object identity.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Geometry
{
    /// <summary>
    /// This function can compare curve and compare end points in Hash Set
    /// </summary>
    public class CurveComparer : IEqualityComparer<Curve>
    {
        public bool Equals(Curve x, Curve y)
        {
            // Curves count as equal within a 0.0001 tolerance.
            return CurveUtils.IsCurvesEqual(x, y, 0.0001);
        }

        public int GetHashCode(Curve obj)
        {
            try
            {
                var p0 = CurveUtils.GetEndPoint(obj, 0);
                var p1 = CurveUtils.GetEndPoint(obj, 1);
                // Equality is tolerant, so near-equal curves can't share a finer hash; curves with readable end points share one and Equals decides.
                return 0;
            }
            catch { }
            // Falls back to the object's own hash if reading the end points throws.
            return obj.GetHashCode();
        }
    }
}
