/*
 * Orders values by their text in natural ("alphanum") order, comparing the text runs ordinally:
 * runs of digits compare as numbers, so "W2" comes before "W10". Nulls come first. Made with
 * ignoreCase, text runs compare without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

namespace LanmeNo.Utilities.Comparers
{
    public class AlphanumComparatorFast<T> : IComparer<T>
    {
        private readonly bool _ignoreCase;

        public AlphanumComparatorFast()
        {
        }

        public AlphanumComparatorFast(bool ignoreCase)
        {
            _ignoreCase = ignoreCase;
        }

        public int Compare(T x, T y)
        {
            string s1 = x?.ToString();
            string s2 = y?.ToString();
            if (s1 == null || s2 == null) return s1 == null ? (s2 == null ? 0 : -1) : 1;

            int i1 = 0, i2 = 0;
            while (i1 < s1.Length && i2 < s2.Length)
            {
                string chunk1 = NextChunk(s1, ref i1);
                string chunk2 = NextChunk(s2, ref i2);
                int result = char.IsDigit(chunk1[0]) && char.IsDigit(chunk2[0])
                    ? BigInteger.Parse(chunk1).CompareTo(BigInteger.Parse(chunk2))
                    : CompareText(chunk1, chunk2);
                if (result != 0) return result;
            }
            return (s1.Length - i1).CompareTo(s2.Length - i2);
        }

        /// <summary>Compares two runs that are not both digits.</summary>
        protected virtual int CompareText(string chunk1, string chunk2) =>
            _ignoreCase ? string.Compare(chunk1, chunk2, StringComparison.OrdinalIgnoreCase) : string.CompareOrdinal(chunk1, chunk2);

        private static string NextChunk(string s, ref int index)
        {
            int start = index;
            bool digits = char.IsDigit(s[index]);
            while (index < s.Length && char.IsDigit(s[index]) == digits) index++;
            return s.Substring(start, index - start);
        }
    }
}
