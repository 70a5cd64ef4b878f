/*
 * Hands out the one event aggregator that all windows and view models of the add-in share, so an
 * event published in one window reaches the subscribers in every other.
 */
using Prism.Events;

namespace LanmeNo.Wpf.Common
{
    public static class EventAggregatorProvider
    {
        private static readonly IEventAggregator _globalEventAggregator = new EventAggregator();

        public static IEventAggregator GetGlobalEventAggregator() => _globalEventAggregator;
    }
}
