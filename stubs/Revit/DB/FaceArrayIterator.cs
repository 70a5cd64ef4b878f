// Stands in for Revit's Autodesk.Revit.DB.FaceArrayIterator: walks a face array.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FaceArrayIterator
    {
        private readonly List<Face> _items;
        private int _index = -1;

        internal FaceArrayIterator(List<Face> items) { _items = new List<Face>(items); }

        public object Current => _items[_index];

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
