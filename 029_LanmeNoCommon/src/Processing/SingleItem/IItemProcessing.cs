/*
 * Processes one item and returns the resulting item.
 */
namespace LanmeNo.Common.Processing.SingleItem {
    public interface IItemProcessing<T> {
        T Process(T item);
    }
}
