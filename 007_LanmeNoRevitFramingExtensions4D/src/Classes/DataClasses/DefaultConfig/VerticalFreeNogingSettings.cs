/*
 * Empty subclass that carries the vertical-lines-and-beams fetch settings unchanged under its own
 * type.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class VerticalFreeNogingSettings : FetchVerticalLinesAndBeamsSettings
{
}
