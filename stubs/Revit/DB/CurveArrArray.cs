// Stands in for Revit's Autodesk.Revit.DB.CurveArrArray: an ordered list of curve arrays.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArrArray : IEnumerable
    {
        private readonly List<CurveArray> _items = new List<CurveArray>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(CurveArray item) => _items.Add(item);

        public void Insert(CurveArray item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public CurveArray get_Item(int index) => _items[index];

        public void set_Item(int index, CurveArray item) => _items[index] = item;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public CurveArray this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        /// <summary>
        /// Iterates with List's own enumerator, where Revit returns a CurveArrArrayIterator; adding
        /// or removing items during a foreach throws here.
        /// </summary>
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
