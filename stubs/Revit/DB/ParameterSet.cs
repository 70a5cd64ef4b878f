// Stands in for Revit's Autodesk.Revit.DB.ParameterSet: the parameters of an element.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ParameterSet : IEnumerable<Parameter>
    {
        private readonly List<Parameter> _items;

        public ParameterSet() : this(new List<Parameter>()) { }

        /// <summary>
        /// Wraps the given list without copying it, so later changes to that list show in the set.
        /// </summary>
        internal ParameterSet(List<Parameter> items) { _items = items; }

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Contains(Parameter parameter) => _items.Contains(parameter);

        public IEnumerator<Parameter> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public bool Insert(Parameter parameter)
        {
            if (_items.Contains(parameter)) return false;
            _items.Add(parameter);
            return true;
        }
    }
}
