// Stands in for Revit's Autodesk.Revit.DB.DetailCurveArray: the detail curves made together.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Unlike Revit's class, this stub has no ForwardIterator or ReverseIterator; use GetEnumerator
    /// or the indexer.
    /// </summary>
    public class DetailCurveArray : IEnumerable
    {
        private readonly List<DetailCurve> _items = new List<DetailCurve>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(DetailCurve item) => _items.Add(item);

        public void Insert(DetailCurve item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public DetailCurve get_Item(int index) => _items[index];

        public void set_Item(int index, DetailCurve item) => _items[index] = item;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public DetailCurve this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
