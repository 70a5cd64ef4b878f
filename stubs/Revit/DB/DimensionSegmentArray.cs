// Stands in for Revit's Autodesk.Revit.DB.DimensionSegmentArray.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Unlike Revit's class, there is no ForwardIterator or ReverseIterator here; enumerate it or
    /// index it.
    /// </summary>
    public class DimensionSegmentArray : IEnumerable<DimensionSegment>
    {
        private readonly List<DimensionSegment> _items = new List<DimensionSegment>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(DimensionSegment segment) => _items.Add(segment);

        public DimensionSegment get_Item(int index) => _items[index];

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public DimensionSegment this[int index] => _items[index];

        public IEnumerator<DimensionSegment> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
