/*
 * Published when the pointer has rested on a marked control; the payload holds its help key.
 */
using Prism.Events;

namespace LanmeNo.HelpWindow.Events
{
    public class UpdateToolTipHelpWindowEvent : PubSubEvent<UpdateToolTipHelpWindowPayload>
    {
    }
}
