/*
 * Prism event for automatic login that carries a payload of type T.
 */
using Prism.Events;

namespace LanmeNo.Common.Events.ExternalApplication
{
    public class ApplicationAutoLogin<T> : PubSubEvent<T> { }
}
