/*
 * Compares doubles with the 0.0001 tolerance the parts use for lengths in feet and angles:
 * 1.00005 counts as equal to 1.0, 1.0002 does not.
 */
using System;
using System.Linq;

namespace LanmeNo.Utilities
{
    public static class DoubleUtilities
    {
        public const double Tolerance = 0.0001;

        public static bool IsDoublesEqual(this double d1, double d2 = 0) => IsDoublesEqual(d1, d2, Tolerance);

        public static bool IsDoublesEqual(this double d1, double d2, double tolerance) => Math.Abs(d1 - d2) < tolerance;

        /// <summary>d1 above d2, or within the tolerance of it.</summary>
        public static bool IsMoreOrEqual(this double d1, double d2) => d1 > d2 || IsDoublesEqual(d1, d2);

        /// <summary>As IsMoreOrEqual; false when there is no d2.</summary>
        public static bool IsMoreOrEqual(this double d1, double? d2) => d2.HasValue && IsMoreOrEqual(d1, d2.Value);

        /// <summary>d1 below d2, or within the tolerance of it.</summary>
        public static bool IsLessOrEqual(this double d1, double d2) => d1 < d2 || IsDoublesEqual(d1, d2);

        /// <summary>The smallest of the values.</summary>
        public static double GetMin(this double[] values) => System.Linq.Enumerable.Min(values);

        /// <summary>min &lt;= d &lt;= max, each bound taken with the tolerance.</summary>
        public static bool IsBetween(this double d, double min, double max) => d.IsMoreOrEqual(min) && d.IsLessOrEqual(max);

        /// <summary>The sine of the angle, kept at least the tolerance away from zero so it can divide.</summary>
        public static double SafeSin(this double angle) => AwayFromZero(Math.Sin(angle));

        /// <summary>The cosine of the angle, kept at least the tolerance away from zero so it can divide.</summary>
        public static double SafeCos(this double angle) => AwayFromZero(Math.Cos(angle));

        /// <summary>The tangent of the angle, kept at least the tolerance away from zero so it can divide.</summary>
        public static double SafeTan(this double angle) => AwayFromZero(Math.Tan(angle));

        /// <summary>The value rounded to a whole number and written without decimals: 1234.6 gives "1235".</summary>
        public static string ToStringWithZeroDecimals(this double d) => d.ToString("0", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>The value rounded to a whole number, halves away from zero: 1234.5 gives 1235.</summary>
        public static double ZeroDecimals(double d) => Math.Round(d, 0, MidpointRounding.AwayFromZero);

        private static double AwayFromZero(double value) => Math.Abs(value) >= Tolerance ? value : value < 0 ? -Tolerance : Tolerance;

        public static bool IsNegative(this double d) => d < 0;

        /// <summary>The smallest of the values that are greater than zero, or 0 when none is.</summary>
        public static double GetMinOnlyPossitive(params double[] values)
        {
            var positive = values.Where(v => v > 0).ToList();
            return positive.Count == 0 ? 0 : positive.Min();
        }

        /// <summary>Whether the value is zero within the tolerance.</summary>
        public static bool IsZero(this double d) => IsDoublesEqual(d, 0);

        /// <summary>Reads a number written with a decimal point or a decimal comma; false when it is no number.</summary>
        public static bool TryParse(string text, ref double value)
        {
            if (double.TryParse(text?.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double parsed))
            {
                value = parsed;
                return true;
            }
            return false;
        }

    

        /// <summary>d1 above d2 by more than the tolerance.</summary>
        public static bool IsMoreAndNotEqual(this double d1, double d2) => d1 > d2 && !IsDoublesEqual(d1, d2);

        /// <summary>d1 below d2 by more than the tolerance.</summary>
        public static bool IsLessAndNotEqual(this double d1, double d2) => d1 < d2 && !IsDoublesEqual(d1, d2);

        /// <summary>As IsLessAndNotEqual; false when there is no d2.</summary>
        public static bool IsLessAndNotEqual(this double d1, double? d2) => d2.HasValue && IsLessAndNotEqual(d1, d2.Value);

        /// <summary>d1 below d2, or within the tolerance of it (the name some callers use for IsLessOrEqual).</summary>
        public static bool IsLesOrEqual(this double d1, double d2) => IsLessOrEqual(d1, d2);

        /// <summary>Zero (within the tolerance) or positive.</summary>
        public static bool IsZeroOrMore(this double d) => d > 0 || IsZero(d);

        /// <summary>The smaller of two values.</summary>
        public static double GetMin(double d1, double d2) => Math.Min(d1, d2);

        /// <summary>The value rounded to four decimals (the tolerance), so that near-equal values compare equal: 2.99999 gives 3.</summary>
        public static double RoundTruncate(this double d) => Math.Round(d, 4);

        /// <summary>A coordinate rounded to four decimals, as the wall-splitting polygons take it.</summary>
        public static double RoundTruncateSplitWall(double d) => Math.Round(d, 4);

        /// <summary>An angle of plus or minus 90 degrees (in radians, within the tolerance).</summary>
        public static bool Is90OrMinus90Angle(double angle) =>
            IsDoublesEqual(angle, Math.PI / 2) || IsDoublesEqual(angle, -Math.PI / 2);

        /// <summary>An angle of plus or minus 90 or 270 degrees (in radians, within the tolerance).</summary>
        public static bool Is90Or270AnglePlusOrMinus(double angle) =>
            IsDoublesEqual(Math.Abs(angle), Math.PI / 2) || IsDoublesEqual(Math.Abs(angle), 3 * Math.PI / 2);

        /// <summary>An angle of 0, 180 or 360 degrees, either sign (in radians, within the tolerance).</summary>
        public static bool Is0Or180Or360Angle(double angle) =>
            IsZero(angle) || IsDoublesEqual(Math.Abs(angle), Math.PI) || IsDoublesEqual(Math.Abs(angle), 2 * Math.PI);

        /// <summary>Above zero by more than the tolerance.</summary>
        public static bool IsMoreThenZero(this double d) => IsMoreAndNotEqual(d, 0);

        /// <summary>d1 below d2 by more than the tolerance (the name some callers use for IsLessAndNotEqual).</summary>
        public static bool IsLessOrEqualAndNotEqual(double d1, double d2) => IsLessAndNotEqual(d1, d2);

        /// <summary>The value rounded to the given number of decimals.</summary>
        public static double RoundOff(double d, int decimals) => Math.Round(d, decimals);

        /// <summary>The largest of the values.</summary>
        public static double GetMax(this double[] values) => System.Linq.Enumerable.Max(values);

        /// <summary>Above zero by more than the tolerance and not above max (within the tolerance).</summary>
        public static bool IsMoreThenZeroAndLessOrEqual(double d, double max) => IsMoreThenZero(d) && IsLessOrEqual(d, max);

        /// <summary>Above zero and below max, both by more than the tolerance.</summary>
        public static bool IsMoreThenZeroAndLessThen(this double d, double max) => IsMoreThenZero(d) && IsLessAndNotEqual(d, max);

        /// <summary>Whether the two values lie within the given tolerance of each other.</summary>
        public static bool IsDoublesEqualWithTolerance(double d1, double d2, double tolerance) => IsDoublesEqual(d1, d2, tolerance);

        /// <summary>Of the two values, the one nearer to the target (the first when both are as near).</summary>
        public static double PickNearest(double first, double second, double target) =>
            Math.Abs(first - target) <= Math.Abs(second - target) ? first : second;
    }
}
