/*
 * Published when a dialog with help moves or resizes; the payload is where the help window goes.
 */
using Prism.Events;

namespace LanmeNo.HelpWindow.Events
{
    public class MainWindowLocationChangedEvent : PubSubEvent<MainWindowLocationChangedPayload>
    {
    }
}
