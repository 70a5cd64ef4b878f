/*
 * TotalFrame's plate counts: how many plates lie on a plate segment and in how many rows the top or
 * bottom plates of the frame are laid.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>The number of plates made on the plate segment; none for a missing segment.</summary>
        public int GetPlateCount(ProfileSegment plateSegment, StudType plateType)
        {
            return plateSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.Count ?? 0;
        }

        /// <summary>The number of rows the frame's top plates (for a top plate type) or bottom plates are laid in.</summary>
        public int GetPlateRowCount(ProfileSegment plateSegment, StudType plateType)
        {
            if (CommonWallFrameInfo == null)
            {
                return 0;
            }

            return plateType == StudType.TopStud ? CommonWallFrameInfo.TopPlateRowCount : CommonWallFrameInfo.BottomPlateRowCount;
        }
    }
}
