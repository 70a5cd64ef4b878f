// Stands in for Revit's Autodesk.Revit.DB.ElementArray: an ordered list of elements.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementArray : IEnumerable<Element>
    {
        private readonly List<Element> _items = new List<Element>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(Element element) => _items.Add(element);

        public Element get_Item(int index) => _items[index];

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Element this[int index] => _items[index];

        public void Clear() => _items.Clear();

        public IEnumerator<Element> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
