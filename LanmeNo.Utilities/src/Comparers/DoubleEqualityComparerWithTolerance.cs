/*
 * Treats two doubles as equal when they differ by less than the tolerance (0.0001 unless the
 * constructor is given another). All values share one hash code: values within the tolerance of
 * each other may round apart, so hashing sets fall back to Equals.
 */
using System.Collections.Generic;

namespace LanmeNo.Utilities.Comparers
{
    public class DoubleEqualityComparerWithTolerance : IEqualityComparer<double>
    {
        private readonly double _tolerance;

        public DoubleEqualityComparerWithTolerance() : this(DoubleUtilities.Tolerance)
        {
        }

        public DoubleEqualityComparerWithTolerance(double tolerance)
        {
            _tolerance = tolerance;
        }

        public bool Equals(double x, double y) => DoubleUtilities.IsDoublesEqual(x, y, _tolerance);

        public int GetHashCode(double obj) => 0;
    }
}
