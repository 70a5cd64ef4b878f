// Stands in for Prism.Events.SubscriptionToken: identifies one subscription so it can be removed.
using System;

namespace Prism.Events
{
    public class SubscriptionToken
    {
        private readonly Guid _token = Guid.NewGuid();

        public override bool Equals(object obj) => obj is SubscriptionToken other && other._token == _token;

        public override int GetHashCode() => _token.GetHashCode();
    }
}
