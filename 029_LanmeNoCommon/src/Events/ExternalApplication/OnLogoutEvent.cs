/*
 * Parameterless Prism event published to subscribers on logout.
 */
using Prism.Events;

namespace LanmeNo.Common.Events.ExternalApplication
{
    public class OnLogoutEvent:PubSubEvent { }
}
