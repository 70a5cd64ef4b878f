/*
 * Parameterless Prism event with the name RefreshLogin.
 */
using Prism.Events;

namespace LanmeNo.Common.Events.ExternalApplication
{
    public class RefreshLogin : PubSubEvent { }
}
