// Stands in for Revit's Autodesk.Revit.DB.ModelCurveArrArray: an ordered list of model curve arrays.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ModelCurveArrArray : IEnumerable
    {
        private readonly List<ModelCurveArray> _items = new List<ModelCurveArray>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(ModelCurveArray item) => _items.Add(item);

        public void Insert(ModelCurveArray item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public ModelCurveArray get_Item(int index) => _items[index];

        public void set_Item(int index, ModelCurveArray item) => _items[index] = item;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public ModelCurveArray this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
