/*
 * Collector that does nothing with an item and never calls NextStep.
 */
using LanmeNo.Common.ChainedRules.Interfaces;

namespace LanmeNo.Common.ChainedRules.Implementations {
    public class VoidChainedCollector<T> : IChainedCollector<T> {
        public IChainedCollector<T> NextStep { get; set; }

        public void Collect(T item) { }
    }
}
