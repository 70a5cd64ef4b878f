/*
 * What stands on each side of one opening of a joined opening: the joined opening's outer
 * trimmers and kings for the outermost openings, the in-between trimmers otherwise.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningInJoinSideTrimmersKings
    {
        public MainTrimmerStudManager LeftMainTrimmerStudsManager { get; set; }
        public SingleTrimmerStudManager LeftTrimmerManager { get; set; }
        public KingStudManager LeftKingManager { get; set; }

        public MainTrimmerStudManager RightMainTrimmerStudsManager { get; set; }
        public SingleTrimmerStudManager RightTrimmerManager { get; set; }
        public KingStudManager RightKingManager { get; set; }
    }
}
