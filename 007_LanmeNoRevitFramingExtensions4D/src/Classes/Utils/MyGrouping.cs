/*
 * A group of elements under a key, made by hand where LINQ's GroupBy would build one (the frame's additional
 * elements of one group uid). Written from its callers.
 */
using System.Collections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public class MyGrouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        private readonly List<TElement> _elements;

        public MyGrouping(TKey key, IEnumerable<TElement> elements)
        {
            Key = key;
            _elements = elements?.ToList() ?? new List<TElement>();
        }

        public TKey Key { get; }

        public IEnumerator<TElement> GetEnumerator() => _elements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
