// Stands in for Prism.Events.PubSubEvent: an event without payload; Publish calls every subscribed action on the publishing thread.
using System;

namespace Prism.Events
{
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => InternalSubscribe(action);

        public void Unsubscribe(Action action) => InternalUnsubscribe(action);

        public void Publish()
        {
            foreach (Delegate subscriber in GetSubscribers())
                ((Action)subscriber)();
        }
    }
}
