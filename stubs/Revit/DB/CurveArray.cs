// Stands in for Revit's Autodesk.Revit.DB.CurveArray: an ordered list of curves.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArray : IEnumerable
    {
        private readonly List<Curve> _items = new List<Curve>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(Curve item) => _items.Add(item);

        public void Insert(Curve item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public Curve get_Item(int index) => _items[index];

        public void set_Item(int index, Curve item) => _items[index] = item;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Curve this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        /// <summary>The curves in order; a foreach over the array gets each as a Curve.</summary>
        public IEnumerator<Curve> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }
}
