/*
 * Extension methods that test a double against zero or against fixed angles, with the tolerant
 * checks handed to DoubleUtilities and AngleUtils. The range checks written inline work in
 * radians, using Math.PI and Math.PI / 2. They pair tolerant equality exclusions with strict
 * comparisons.
 */
using System;
using LanmeNo.Utilities;

namespace LanmeNo.Geometry.Extensions
{
    public static class DoubleValueExtensions
    {
        public static bool IsMoreThan0(this double d)
        {
            return DoubleUtilities.IsMoreAndNotEqual(d, 0.0);
        }

        public static bool IsAngle0(this double d)
        {
            return AngleUtils.IsAngle0(d);
        }

        public static bool IsAngle90(this double d)
        {
            return AngleUtils.IsAngle90(d);
        }

        public static bool IsAngle0or90(this double d)
        {
            return AngleUtils.Is0Angle90(d);
        }

        public static bool IsAngle180(this double d)
        {
            return AngleUtils.IsAngle180(d);
        }

        public static bool IsAngle0or180(this double d)
        {
            return AngleUtils.Is0Or180(d);
        }

        public static bool IsAngleLess90(this double d)
        {
            // This is a plain strict comparison with no tolerance and no lower bound, so negative
            // values also return true.
            return d < Math.PI / 2;
        }
        public static bool IsAngleMore90Less180(this double d)
        {
            // Values within tolerance of π/2 or π are rejected before the strict bounds are
            // checked, so both ends of the open interval are pulled in by the tolerance.
            return !DoubleUtilities.IsDoublesEqual(d, Math.PI / 2)
                && !DoubleUtilities.IsDoublesEqual(d, Math.PI)
                && d > Math.PI / 2
                && d < Math.PI;
        }
        public static bool IsAngleBetween0And180AnNotEqual0or90or180(this double d)
        {
            // The same pattern with 0 also excluded: π/4 returns true, while π/2, or anything
            // within tolerance of it, returns false.
            return !DoubleUtilities.IsDoublesEqual(d, 0.0)
                && !DoubleUtilities.IsDoublesEqual(d, Math.PI / 2)
                && !DoubleUtilities.IsDoublesEqual(d, Math.PI) 
                && d > 0.0
                && d < Math.PI;
        }
    }
}
