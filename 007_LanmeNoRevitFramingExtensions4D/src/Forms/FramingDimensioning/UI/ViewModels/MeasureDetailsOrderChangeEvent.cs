using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

/// <summary>
/// Published when the measure details of the selected rule are reordered.
/// </summary>
public class MeasureDetailsOrderChangeEvent : PubSubEvent
{
}
