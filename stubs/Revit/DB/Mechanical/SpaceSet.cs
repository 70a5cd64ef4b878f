// Stands in for Revit's Autodesk.Revit.DB.Mechanical.SpaceSet: a set of spaces (each space once).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Mechanical
{
    public class SpaceSet : IEnumerable<Space>
    {
        private readonly List<Space> _items = new List<Space>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Space space)
        {
            if (space == null || Contains(space)) return false;
            _items.Add(space);
            return true;
        }

        /// <summary>
        /// This returns whether any space was removed, whereas Revit's Erase returns the number of
        /// items removed.
        /// </summary>
        public bool Erase(Space space) => _items.RemoveAll(s => s.Id == space.Id) > 0;

        public bool Contains(Space space) => _items.Exists(s => ReferenceEquals(s, space) || s.Id == space.Id);

        public IEnumerator<Space> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
