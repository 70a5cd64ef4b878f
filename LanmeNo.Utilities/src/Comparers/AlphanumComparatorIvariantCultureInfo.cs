/*
 * Orders values by their text in natural ("alphanum") order: runs of digits compare as numbers and
 * the other runs as invariant-culture text, so "W2" comes before "W10". Nulls come first.
 */
using System;

namespace LanmeNo.Utilities.Comparers
{
    public class AlphanumComparatorIvariantCultureInfo<T> : AlphanumComparatorFast<T>
    {
        protected override int CompareText(string chunk1, string chunk2) => string.Compare(chunk1, chunk2, StringComparison.InvariantCulture);
    }
}
