// Stands in for Revit's Autodesk.Revit.DB.EdgeArrayArray: the edge loops of a face.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Unlike Revit's EdgeArrayArray, this stub has no ForwardIterator or ReverseIterator; use
    /// GetEnumerator or the indexer.
    /// </summary>
    public class EdgeArrayArray : IEnumerable
    {
        private readonly List<EdgeArray> _items = new List<EdgeArray>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(EdgeArray item) => _items.Add(item);

        public void Insert(EdgeArray item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public EdgeArray get_Item(int index) => _items[index];

        public void set_Item(int index, EdgeArray item) => _items[index] = item;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public EdgeArray this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
