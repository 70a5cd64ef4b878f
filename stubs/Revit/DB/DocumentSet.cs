// Stands in for Revit's Autodesk.Revit.DB.DocumentSet: a set of documents.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Unlike Revit's DocumentSet, this stub has no ForwardIterator or ReverseIterator.
    /// </summary>
    public class DocumentSet : IEnumerable<Document>
    {
        private readonly List<Document> _items = new List<Document>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Document document)
        {
            if (_items.Contains(document)) return false;
            _items.Add(document);
            return true;
        }

        public bool Contains(Document document) => _items.Contains(document);

        public bool Erase(Document document) => _items.Remove(document);

        public IEnumerator<Document> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
