/*
 * Published when the help button in a window's chrome is pressed; the payload names the window.
 */
using Prism.Events;

namespace LanmeNo.HelpWindow.Events
{
    public class PressWindowsChromeHelpButtonEvent : PubSubEvent<PressWindowsChromeHelpButtonPayload>
    {
    }
}
