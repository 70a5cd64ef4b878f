using System.Collections.Generic;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// For measurements of curved (arc) faces, whose inner points differ from face to face: two
    /// measurements are the same when they run along parallel directions between the same first
    /// and last positions.
    /// </summary>
    public class MeasurementOnlyArcsEqualityComparer : IEqualityComparer<Measurement>
    {
        public bool Equals(Measurement x, Measurement y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            if (x.Count == 0 || y.Count == 0 || !x.OrderDirection.IsParallel(y.OrderDirection))
            {
                return x.Count == y.Count && x.Count == 0;
            }

            var direction = x.OrderDirection.Normalize();
            double first(Measurement m) => System.Math.Min(m.FirstMeasure.DotProduct(direction), m.LastMeasure.DotProduct(direction));
            double last(Measurement m) => System.Math.Max(m.FirstMeasure.DotProduct(direction), m.LastMeasure.DotProduct(direction));
            return DoubleUtilities.IsDoublesEqual(first(x), first(y)) && DoubleUtilities.IsDoublesEqual(last(x), last(y));
        }

        public int GetHashCode(Measurement obj)
        {
            return 0;
        }
    }
}
