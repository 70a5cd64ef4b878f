/*
 * The bottom plate settings as the older configurations stored them (the type, the count of
 * plates and how they are cut); read into BottomPlateSettings by ObsoletePlateSettingsMigrator.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class BottomPlateFrameInfo : BottomPlateFrameInfoSingle
    {
    }
}
