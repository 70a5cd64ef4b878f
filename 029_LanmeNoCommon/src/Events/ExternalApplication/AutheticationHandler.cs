/*
 * Parameterless Prism event that ApplicationManager.Login publishes.
 */
using Prism.Events;

namespace LanmeNo.Common.Events.ExternalApplication
{
    public class AutheticationHandler : PubSubEvent { }
}
