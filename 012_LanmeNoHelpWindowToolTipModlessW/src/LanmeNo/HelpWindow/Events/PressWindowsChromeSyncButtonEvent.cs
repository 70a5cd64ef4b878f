/*
 * Published when the sync button in a window's chrome is pressed and the user agreed to synchronize.
 */
using Prism.Events;

namespace LanmeNo.HelpWindow.Events
{
    public class PressWindowsChromeSyncButtonEvent : PubSubEvent
    {
    }
}
