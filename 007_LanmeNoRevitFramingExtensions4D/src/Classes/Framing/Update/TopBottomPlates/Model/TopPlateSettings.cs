/*
 * The settings of a frame's top plates or top covers (straight or sloped): their block of plates
 * (the custom join of their types) and their options, as PlateSettings holds them.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    public class TopPlateSettings : PlateSettings
    {
    }
}
