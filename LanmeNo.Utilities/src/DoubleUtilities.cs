/*
 * Compares doubles with the 0.0001 tolerance the parts use for lengths in feet and angles:
 * 1.00005 counts as equal to 1.0, 1.0002 does not.
 */
using System;

namespace LanmeNo.Utilities
{
    public static class DoubleUtilities
    {
        public const double Tolerance = 0.0001;

        public static bool IsDoublesEqual(this double d1, double d2) => IsDoublesEqual(d1, d2, Tolerance);

        public static bool IsDoublesEqual(this double d1, double d2, double tolerance) => Math.Abs(d1 - d2) < tolerance;

        /// <summary>d1 above d2, or within the tolerance of it.</summary>
        public static bool IsMoreOrEqual(this double d1, double d2) => d1 > d2 || IsDoublesEqual(d1, d2);

        /// <summary>d1 below d2, or within the tolerance of it.</summary>
        public static bool IsLessOrEqual(this double d1, double d2) => d1 < d2 || IsDoublesEqual(d1, d2);

        /// <summary>The smallest of the values.</summary>
        public static double GetMin(this double[] values) => System.Linq.Enumerable.Min(values);
    }
}
