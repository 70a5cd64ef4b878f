/*
 * Prism event type carrying a payload of type T; it adds no members.
 */
using Prism.Events;

namespace LanmeNo.BimTreeCore.UI.Events
{
    public class SelectedParametersChanged<T> : PubSubEvent<T>
    {
    }
}
