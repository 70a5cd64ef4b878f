// Stands in for Revit's Autodesk.Revit.DB.ReferenceArray: an ordered list of references.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ReferenceArray : IEnumerable<Reference>
    {
        private readonly List<Reference> _items = new List<Reference>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(Reference reference) => _items.Add(reference);

        public Reference get_Item(int index) => _items[index];

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Reference this[int index] => _items[index];

        public void Clear() => _items.Clear();

        public IEnumerator<Reference> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
