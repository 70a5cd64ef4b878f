/*
 * Treats two layout split points as the same when their points coincide (within Revit's
 * tolerance), so a profile is not split twice at one place.
 */
using System.Collections.Generic;

namespace LanmeNo.SplitExtentions.Models
{
    public class LayoutSplitPointEqyalityComparer : IEqualityComparer<LayoutSplitPoint>
    {
        public bool Equals(LayoutSplitPoint x, LayoutSplitPoint y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x?.P == null || y?.P == null)
                return false;
            return x.P.IsAlmostEqualTo(y.P);
        }

        /// <summary>Points equal within a tolerance can't share a finer hash, so all share one and Equals decides.</summary>
        public int GetHashCode(LayoutSplitPoint obj) => 0;
    }
}
