/*
 * Treats two points as equal when each of X, Y and Z differ by less than 10 to the minus given
 * digits (4 digits, 0.0001, by default). Every point has the same hash code, as for
 * XYZEqualityComparer, so hashed collections fall back to Equals.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Comparers
{
    public class PointEqualityComparer : IEqualityComparer<XYZ>
    {
        private readonly double _tolerance;

        public PointEqualityComparer(int digits = 4)
        {
            _tolerance = Math.Pow(10, -digits);
        }

        public bool Equals(XYZ x, XYZ y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            return PointUtils.IsTwoPointsEqualByDoubleComparison(x, y, _tolerance);
        }

        public int GetHashCode(XYZ obj)
        {
            return 0;
        }
    }
}
