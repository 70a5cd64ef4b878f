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
            // Equality is tolerant, so near-equal curves can't share a finer hash; every curve shares one and Equals decides.
            return 0;
        }
    }
}
