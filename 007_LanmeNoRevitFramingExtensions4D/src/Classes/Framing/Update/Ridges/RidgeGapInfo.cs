/*
 * A ridge of a frame's top profile with the plate segments on its two sides: what the plate-gap
 * managers read to leave the top plates apart between the ridge's beams.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class RidgeGapInfo
    {
        public Ridge Ridge { get; set; }

        public RidgeBlock RidgeBlock { get; set; }

        public int CountOfRidgeBeams { get; set; }

        public ProfileSegment SegmentOnLeft { get; set; }

        public ProfileSegment SegmentOnRight { get; set; }
    }
}
