/*
 * Two-way choice between Bearing and NonBearing.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum BearingType
    {
        Bearing,
        NonBearing
    }
}
