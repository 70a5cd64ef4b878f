// Stands in for Revit's Autodesk.Revit.DB.ElementSet: a set of elements (each element once).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementSet : IEnumerable<Element>
    {
        private readonly List<Element> _items = new List<Element>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Element element)
        {
            if (element == null || Contains(element)) return false;
            _items.Add(element);
            return true;
        }

        public bool Erase(Element element) => _items.RemoveAll(e => e.Id == element.Id && ReferenceEquals(e.Document, element.Document)) > 0;

        public bool Contains(Element element) => _items.Exists(e => ReferenceEquals(e, element) || (e.Id == element.Id && ReferenceEquals(e.Document, element.Document)));

        public void Clear() => _items.Clear();

        public IEnumerator<Element> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
