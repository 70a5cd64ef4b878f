/*
 * Two splitting curves are the same when their curves are equal, whichever way they run; the
 * tags are not compared.
 */
using System.Collections.Generic;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplittingCurveComparer : IEqualityComparer<SplittingCurve>
    {
        public bool Equals(SplittingCurve x, SplittingCurve y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x?.SplitCurve == null || y?.SplitCurve == null)
            {
                return false;
            }

            return CurveUtils.IsCurvesEqualAnyDirection(x.SplitCurve, y.SplitCurve);
        }

        // Curves equal within a tolerance can't share a finer hash; Equals decides.
        public int GetHashCode(SplittingCurve obj)
        {
            return 0;
        }
    }
}
