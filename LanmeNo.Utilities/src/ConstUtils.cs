/*
 * Multiples of pi the angle code keeps reaching for.
 */
using System;

namespace LanmeNo.Utilities
{
    public static class ConstUtils
    {
        public const double PI = Math.PI;
        public const double PI_DIV_2 = Math.PI / 2;
        public const double PI_MULT_2 = Math.PI * 2;
    }
}
