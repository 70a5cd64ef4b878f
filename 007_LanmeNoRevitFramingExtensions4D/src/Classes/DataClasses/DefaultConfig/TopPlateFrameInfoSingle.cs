/*
 * The top plate options of one group as the older configurations stored them: the type (the
 * group's CommonTypeInfoBase), the count of plates, whether they follow the slope of the top and
 * how they are cut, and how many of them run uncut through openings. Read into TopPlateSettings
 * by ObsoletePlateSettingsMigrator.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class TopPlateFrameInfoSingle : StudGroupFrameInfoBase
    {
        public TopPlateFrameInfoSingle()
        {
            GroupName = "Top Plate";
            StudsType = StudType.TopStud;
        }

        public int Top_Plate_N { get; set; } = 1;

        public bool DoNotRotateBySlope { get; set; }

        public BridgingCutType CutType { get; set; }

        public int CountOfUncutPlatesThroughOpening { get; set; }

        public static TopPlateFrameInfo GetConfig()
        {
            return new TopPlateFrameInfo();
        }
    }
}
