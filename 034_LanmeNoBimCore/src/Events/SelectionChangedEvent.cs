/*
 * A generic Prism pub-sub event whose payload type is chosen per use.
 */
using Prism.Events;

namespace LanmeNo.BimCore.Events;
public class SelectionChangedEvent<T> : PubSubEvent<T> { }
