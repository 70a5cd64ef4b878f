// Stands in for Revit's Autodesk.Revit.DB.FamilyTypeSet.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyTypeSet : IEnumerable<FamilyType>
    {
        private readonly List<FamilyType> _items;

        internal FamilyTypeSet(List<FamilyType> items) { _items = new List<FamilyType>(items); }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public IEnumerator<FamilyType> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
