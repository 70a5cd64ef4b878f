/*
 * Compares doubles with a 0.0001 tolerance: 1.00005 counts as equal to 1.0, so
 * IsMoreAndNotEqual(1.00005, 1.0) is false, while 1.001 counts as more.
 */
using System;

namespace LanmeNo.Wpf.Styles.Utilities
{
    internal static class NumericUtilities
    {
        public static bool IsMoreAndNotEqual(this double d1, double d2)
        {
            return d1 > d2 && !IsDoublesEqual(d1, d2);
        }

        public static bool IsDoublesEqual(this double d1, double d2)
        {
            // Equal if they are within 0.0001 of each other.
            if (Math.Abs(d1 - d2) < 0.0001) return true;

            return false;
        }
    }
}
