// Stands in for Revit's Autodesk.Revit.DB.BindingMap: the document's parameter bindings, by definition.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class BindingMap : IEnumerable
    {
        private readonly List<KeyValuePair<Definition, Binding>> _items = new List<KeyValuePair<Definition, Binding>>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Contains(Definition key) => IndexOf(key) >= 0;

        public Binding get_Item(Definition key)
        {
            int i = IndexOf(key);
            return i < 0 ? null : _items[i].Value;
        }

        public bool Insert(Definition key, Binding item) => Insert(key, item, null);

        /// <summary>
        /// This stub ignores the group. Revit puts the bound parameter in that group.
        /// </summary>
        public bool Insert(Definition key, Binding item, ForgeTypeId groupTypeId)
        {
            if (Contains(key)) return false;
            _items.Add(new KeyValuePair<Definition, Binding>(key, item));
            return true;
        }

        public bool ReInsert(Definition key, Binding item) => ReInsert(key, item, null);

        public bool ReInsert(Definition key, Binding item, ForgeTypeId groupTypeId)
        {
            int i = IndexOf(key);
            if (i < 0) return false;
            _items[i] = new KeyValuePair<Definition, Binding>(_items[i].Key, item);
            return true;
        }

        public bool Remove(Definition key)
        {
            int i = IndexOf(key);
            if (i < 0) return false;
            _items.RemoveAt(i);
            return true;
        }

        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(_items.ToList());

        public IEnumerator GetEnumerator() => _items.Select(p => p.Value).GetEnumerator();

        private int IndexOf(Definition key) => _items.FindIndex(p => ReferenceEquals(p.Key, key) || p.Key.Name == key?.Name);
    }
}
