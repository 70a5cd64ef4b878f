using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

/// <summary>
/// Published when a measure setting of a rule's detail panel is switched on or off; carries the new state.
/// </summary>
public class MeasureSettingChanged : PubSubEvent<bool>
{
}
