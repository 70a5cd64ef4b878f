/*
 * Two processings run one after the other: the second gets what the first returns.
 */
namespace LanmeNo.Common.Processing.SingleItem {
    public class ChainedItemProcessing<T> : IItemProcessing<T> {
        private readonly IItemProcessing<T> _first;
        private readonly IItemProcessing<T> _next;

        public ChainedItemProcessing(IItemProcessing<T> first, IItemProcessing<T> next) {
            _first = first;
            _next = next;
        }

        public T Process(T item) => _next.Process(_first.Process(item));
    }
}
