// Stands in for Prism.Events.EventBase: keeps the subscribed handlers (strong references) in subscription order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Delegate>> _subscriptions = new List<KeyValuePair<SubscriptionToken, Delegate>>();

        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            var token = new SubscriptionToken();
            lock (_subscriptions)
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Delegate>(token, action));
            return token;
        }

        /// <summary>Removes the first subscription of an equal delegate (same target and method).</summary>
        protected void InternalUnsubscribe(Delegate action)
        {
            lock (_subscriptions)
            {
                int index = _subscriptions.FindIndex(s => s.Value.Equals(action));
                if (index >= 0)
                    _subscriptions.RemoveAt(index);
            }
        }

        /// <summary>The handlers at the time of publishing, so a handler may subscribe or unsubscribe while it runs.</summary>
        protected List<Delegate> GetSubscribers()
        {
            lock (_subscriptions)
                return _subscriptions.Select(s => s.Value).ToList();
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Key.Equals(token));
        }
    }
}
