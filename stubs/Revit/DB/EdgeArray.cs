// Stands in for Revit's Autodesk.Revit.DB.EdgeArray: an ordered list of edges (a face's loop).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArray : IEnumerable
    {
        private readonly List<Edge> _items = new List<Edge>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(Edge item) => _items.Add(item);

        public void Insert(Edge item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public Edge get_Item(int index) => _items[index];

        public void set_Item(int index, Edge item) => _items[index] = item;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Edge this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        /// <summary>
        /// There is only a forward iterator here; Revit's EdgeArray also has ReverseIterator, which
        /// this stub lacks.
        /// </summary>
        public EdgeArrayIterator ForwardIterator() => new EdgeArrayIterator(_items);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
