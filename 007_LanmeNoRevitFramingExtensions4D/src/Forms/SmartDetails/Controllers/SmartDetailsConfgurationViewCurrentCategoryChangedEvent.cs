/*
 * Published when the element category chosen in the smart details configuration window changes.
 */
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class SmartDetailsConfgurationViewCurrentCategoryChangedEvent : PubSubEvent
    {
    }
}
