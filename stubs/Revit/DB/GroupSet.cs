// Stands in for Revit's Autodesk.Revit.DB.GroupSet: a set of groups.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class GroupSet : IEnumerable<Group>
    {
        private readonly List<Group> _items = new List<Group>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Group group)
        {
            if (_items.Contains(group)) return false;
            _items.Add(group);
            return true;
        }

        public IEnumerator<Group> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
