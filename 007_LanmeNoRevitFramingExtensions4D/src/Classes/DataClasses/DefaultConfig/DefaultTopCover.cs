/*
 * A top cover preset: top plate options with no plates until the user sets them.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class DefaultTopCover : TopPlateFrameInfoSingle
    {
        public DefaultTopCover()
        {
            GroupName = "Top Cover";
            StudsType = StudType.TopCover;
            Top_Plate_N = 0;
        }
    }
}
