/*
 * Treats two doubles as equal when they match after rounding to a set number of decimal places,
 * which is four unless the constructor is given another count.
 */
using System;
using System.Collections.Generic;

namespace LanmeNo.Utilities.Comparers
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

        public bool Equals(double x, double y) => Math.Round(x, Decimals).Equals(Math.Round(y, Decimals));

        public int GetHashCode(double obj) => Math.Round(obj, Decimals).GetHashCode();
    }
}
