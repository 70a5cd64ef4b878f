/*
 * Treats two doubles as equal when they match after rounding to a set number of decimal places,
 * which is four unless the constructor is given another count.
 */
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.InsertExtensions.Common.EqualityComparers
{
    public class DoubleEqualityComparer : IEqualityComparer<double>
    {
        public DoubleEqualityComparer() : this(4)
        {
        }

        public DoubleEqualityComparer(int decimals)
        {
            Decimals = decimals;
        }

        public int Decimals { get; private set; }

        public bool Equals(double x, double y)
        {
            return Math.Round(x, Decimals)
                .Equals(Math.Round(y, Decimals));
        }

        public int GetHashCode(double obj)
        {
            // Hashes the same rounded value that Equals compares, so values it calls equal get the
            // same hash, for example 1.00004 and 1.00001, which both round to 1.0000.
            return Math.Round(obj, Decimals).GetHashCode();
        }
    }
}
