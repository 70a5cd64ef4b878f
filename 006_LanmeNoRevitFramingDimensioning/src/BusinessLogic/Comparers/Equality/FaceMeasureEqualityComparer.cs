/*
 * Compares face measures by the point keys of their AllReferences maps. The points are matched
 * through PointEqualityComparer, not by exact equality.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Treats two face measures as equal when they measure the same points.
    /// </summary>
    public class FaceMeasureEqualityComparer : IEqualityComparer<FaceMeasureBase>
    {
        private readonly PointEqualityComparer _pointEqualityComparer = new PointEqualityComparer();

        public bool Equals(FaceMeasureBase x, FaceMeasureBase y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            var xPoints = x.AllReferences.Keys.ToList();
            var yPoints = y.AllReferences.Keys.ToList();
            // The order of the points does not matter, so two measures that list the same points
            // differently are equal.
            return xPoints.Count == yPoints.Count
                && xPoints.All(p => yPoints.Contains(p, _pointEqualityComparer));
        }

        /// <summary>
        /// Equal measures have the same number of references, so this count is a hash code that
        /// agrees with Equals.
        /// </summary>
        public int GetHashCode(FaceMeasureBase obj)
        {
            return obj.AllReferences.Count;
        }
    }
}
