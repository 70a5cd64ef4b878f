/*
 * The top plate settings as the older configurations stored them; read into TopPlateSettings by
 * ObsoletePlateSettingsMigrator.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class TopPlateFrameInfo : TopPlateFrameInfoSingle
    {
    }
}
