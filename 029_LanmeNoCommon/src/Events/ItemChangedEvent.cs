/*
 * Prism event that carries an item of type T to its subscribers.
 */
using Prism.Events;

namespace LanmeNo.Common.Events
{
    public class ItemChangedEvent<T> : PubSubEvent<T> { }
}
