// Stands in for Revit's Autodesk.Revit.DB.CategoryNameMap: categories found by name.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CategoryNameMap : IEnumerable
    {
        private readonly Dictionary<string, Category> _map = new Dictionary<string, Category>();

        public int Size => _map.Count;

        public bool IsEmpty => _map.Count == 0;

        public bool Contains(string name) => _map.ContainsKey(name);

        public Category get_Item(string name) => _map.TryGetValue(name, out Category c) ? c : null;

        /// <summary>
        /// Overwrites an existing name and returns nothing; Revit's Insert returns whether it
        /// inserted.
        /// </summary>
        public void Insert(string name, Category category) => _map[name] = category;

        internal void Remove(string name) => _map.Remove(name);

        public IEnumerator GetEnumerator() => _map.Values.GetEnumerator();
    }
}
