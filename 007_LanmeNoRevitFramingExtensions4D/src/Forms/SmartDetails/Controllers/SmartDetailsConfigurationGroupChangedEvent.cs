/*
 * Published when the configuration group chosen in the smart details configuration window changes.
 */
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class SmartDetailsConfigurationGroupChangedEvent : PubSubEvent
    {
    }
}
