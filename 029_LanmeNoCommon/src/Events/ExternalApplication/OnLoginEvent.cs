/*
 * Prism event for login that carries a payload of type T.
 */
using Prism.Events;

namespace LanmeNo.Common.Events.ExternalApplication
{
    public class OnLoginEvent<T> : PubSubEvent<T> { }
}
