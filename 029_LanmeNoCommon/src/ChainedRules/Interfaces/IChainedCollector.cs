/*
 * Collector link that handles an item and may pass it to NextStep.
 */
namespace LanmeNo.Common.ChainedRules.Interfaces {
    public interface IChainedCollector<T> {
        IChainedCollector<T> NextStep { get; set; }
        void Collect(T item);
    }
}
