// Stands in for Prism.Events.PubSubEvent<TPayload>: Publish hands the payload to every subscribed action on the publishing thread.
using System;

namespace Prism.Events
{
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => InternalSubscribe(action);

        public void Unsubscribe(Action<TPayload> action) => InternalUnsubscribe(action);

        public void Publish(TPayload payload)
        {
            foreach (Delegate subscriber in GetSubscribers())
                ((Action<TPayload>)subscriber)(payload);
        }
    }
}
