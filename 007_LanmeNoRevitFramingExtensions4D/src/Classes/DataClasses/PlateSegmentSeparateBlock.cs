/*
 * Picks the plate settings a plate segment of a frame is made with: each kind of plate (bottom
 * plate, bottom pad, top plate, top cover) has its settings for straight segments and its own for
 * sloped ones (a segment with a pitch in the frame's plane), held by the frame's configuration.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class PlateSegmentSeparateBlock
    {
        /// <summary>The configuration's settings of that kind of plate, for sloped segments when asked; null for a member that is no plate.</summary>
        public static PlateSettings GetDefaultPlateBlock(this DefaultFrameInfo frameInfo, StudType plateType, bool sloped = false)
        {
            if (frameInfo == null)
                return null;
            switch (plateType)
            {
                case StudType.BottomStud:
                case StudType.BottomPlate:
                    return sloped ? frameInfo.SlopedBottomPlateSettings : frameInfo.BottomPlateSettings;
                case StudType.BottomPad:
                    return sloped ? frameInfo.SlopedBottomPadSettings : frameInfo.BottomPadSettings;
                case StudType.TopStud:
                    return sloped ? frameInfo.SlopedTopPlateSettings : frameInfo.TopPlateSettings;
                case StudType.TopCover:
                    return sloped ? frameInfo.SlopedTopCoverSettings : frameInfo.TopCoverSettings;
            }
            return null;
        }

        /// <summary>The settings the plate segment is made with: the sloped ones when the segment has a pitch.</summary>
        public static PlateSettings GetSegmentPlateSetting(this ProfileSegment segment, TotalFrame frame, StudType plateType)
        {
            bool sloped = segment != null && !segment.Pitch.IsDoublesEqual(0);
            return frame?.GetDefaultFrameInfo().GetDefaultPlateBlock(plateType, sloped);
        }

        /// <summary>The settings that tell whether the sloped plates of that kind follow the slope (the sloped settings).</summary>
        public static PlateSettings GetTopPlateRotateBySlope(this TotalFrame frame, StudType plateType) =>
            frame?.GetDefaultFrameInfo().GetDefaultPlateBlock(plateType, true);
    }
}
