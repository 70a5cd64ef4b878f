using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;

/// <summary>
/// Published when a rule's tabs were reordered by drag and drop.
/// </summary>
public class MeasureOrderChangeEvent : PubSubEvent
{
}
