// Stands in for Revit's Autodesk.Revit.DB.FamilyParameterSet.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyParameterSet : IEnumerable<FamilyParameter>
    {
        private readonly List<FamilyParameter> _items;

        internal FamilyParameterSet(List<FamilyParameter> items) { _items = new List<FamilyParameter>(items); }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public IEnumerator<FamilyParameter> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
