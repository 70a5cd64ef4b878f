/*
 * Chains item processings: a.Then(b) processes an item with a, then the result with b.
 */
namespace LanmeNo.Common.Processing.SingleItem {
    public static class ItemProcessingExtensions {
        public static IItemProcessing<T> Then<T>(this IItemProcessing<T> first, IItemProcessing<T> next) =>
            new ChainedItemProcessing<T>(first, next);
    }
}
