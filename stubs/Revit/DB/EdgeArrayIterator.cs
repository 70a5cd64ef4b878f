// Stands in for Revit's Autodesk.Revit.DB.EdgeArrayIterator: walks an edge array.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArrayIterator
    {
        private readonly List<Edge> _items;
        private int _index = -1;

        internal EdgeArrayIterator(List<Edge> items) { _items = new List<Edge>(items); }

        public object Current => _items[_index];

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
