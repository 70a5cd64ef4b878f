// Stands in for Revit's Autodesk.Revit.DB.ConnectorSet: an ordered set of connectors.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> _items = new List<Connector>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public bool Insert(Connector item)
        {
            if (item == null || _items.Contains(item)) return false;
            _items.Add(item);
            return true;
        }

        public bool Contains(Connector item) => _items.Contains(item);

        public int Erase(Connector item) => _items.Remove(item) ? 1 : 0;

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
