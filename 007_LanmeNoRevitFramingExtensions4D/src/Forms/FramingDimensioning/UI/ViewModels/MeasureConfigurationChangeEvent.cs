using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

/// <summary>
/// Published when another dimensioning configuration is selected; carries the selected configuration.
/// </summary>
public class MeasureConfigurationChangeEvent : PubSubEvent<MeasureConfigurationWrapper>
{
}
