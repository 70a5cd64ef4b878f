/*
 * Returns a value of type TValue for one item.
 */
namespace LanmeNo.Common.Processing.SingleItem {
    public interface IChangesProvider<T, TValue> {
        TValue Provide(T item);
    }
}
