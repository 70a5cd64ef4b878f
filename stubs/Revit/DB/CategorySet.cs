// Stands in for Revit's Autodesk.Revit.DB.CategorySet: a set of categories (each once, by id).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CategorySet : IEnumerable<Category>
    {
        private readonly List<Category> _items = new List<Category>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Category category)
        {
            if (category == null || Contains(category)) return false;
            _items.Add(category);
            return true;
        }

        public bool Erase(Category category) => _items.RemoveAll(c => c.Id == category.Id) > 0;

        public bool Contains(Category category) => _items.Exists(c => c.Id == category.Id);

        public void Clear() => _items.Clear();

        public IEnumerator<Category> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        // A Revit API object releases its native handle here; the stand-in holds none.
        public void Dispose() { }
    }
}
