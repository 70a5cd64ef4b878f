using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Treats two measurements as the same dimension when they run along parallel directions and
    /// measure the same positions along them, wherever their lines lie across.
    /// </summary>
    public class MeasurementEqualityComparer : IEqualityComparer<Measurement>
    {
        public bool Equals(Measurement x, Measurement y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            if (x.Count != y.Count || !x.OrderDirection.IsParallel(y.OrderDirection))
            {
                return false;
            }

            var direction = x.OrderDirection.Normalize();
            var xPositions = x.Points.Select(p => p.DotProduct(direction)).OrderBy(d => d).ToList();
            var yPositions = y.Points.Select(p => p.DotProduct(direction)).OrderBy(d => d).ToList();
            return xPositions.Zip(yPositions, (a, b) => DoubleUtilities.IsDoublesEqual(a, b)).All(e => e);
        }

        public int GetHashCode(Measurement obj)
        {
            return obj.Count;
        }
    }
}
