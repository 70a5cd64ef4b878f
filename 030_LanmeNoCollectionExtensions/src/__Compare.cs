/*
 * An item paired with the key it is compared by, so that TupleExtensions computes each key once.
 */
namespace LanmeNo.CollectionExtensions
{
    internal class __Compare<T, TCompare>
    {
        public __Compare(T item, TCompare comparer)
        {
            Item = item;
            Comparer = comparer;
        }

        public T Item { get; }

        public TCompare Comparer { get; }
    }
}
