// Stands in for Revit's Autodesk.Revit.DB.ModelCurveArray: an ordered list of model curves.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ModelCurveArray : IEnumerable
    {
        private readonly List<ModelCurve> _items = new List<ModelCurve>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public void Append(ModelCurve item) => _items.Add(item);

        public void Insert(ModelCurve item, int index) => _items.Insert(index, item);

        public void Clear() => _items.Clear();

        public ModelCurve get_Item(int index) => _items[index];

        public void set_Item(int index, ModelCurve item) => _items[index] = item;

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public ModelCurve this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
