// Stands in for Revit's Autodesk.Revit.DB.FaceArray: an ordered list of faces.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Enumerates as IEnumerable&lt;Face&gt;, so LINQ works directly; Revit's FaceArray is only a
    /// non-generic IEnumerable and needs Cast&lt;Face&gt;() for LINQ.
    /// </summary>
    public class FaceArray : IEnumerable<Face>
    {
        private readonly List<Face> _items = new List<Face>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(Face face) => _items.Add(face);

        public Face get_Item(int index) => _items[index];

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Face this[int index] => _items[index];

        public FaceArrayIterator ForwardIterator() => new FaceArrayIterator(_items);

        public IEnumerator<Face> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
