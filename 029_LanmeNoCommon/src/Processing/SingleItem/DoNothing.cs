/*
 * The processing that hands the item back unchanged.
 */
namespace LanmeNo.Common.Processing.SingleItem {
    public class DoNothing<T> : IItemProcessing<T> {
        public static DoNothing<T> Empty { get; } = new DoNothing<T>();

        public T Process(T item) => item;
    }
}
