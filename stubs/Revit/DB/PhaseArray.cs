// Stands in for Revit's Autodesk.Revit.DB.PhaseArray: the document's phases in order.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class PhaseArray : IEnumerable
    {
        private readonly List<Phase> _items;

        internal PhaseArray(List<Phase> items) { _items = items; }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public Phase get_Item(int index) => _items[index];

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
