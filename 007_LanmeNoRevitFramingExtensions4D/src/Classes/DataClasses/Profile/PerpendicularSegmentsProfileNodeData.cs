/*
 * What the profile calculators note at a node where one of the two segments meeting there stands
 * perpendicular to the frame's horizontal: which segment it is, and whether the left segment must
 * keep its length (a mitred, not a 90 degree, joint).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class PerpendicularSegmentsProfileNodeData
    {
        public bool LeftSegmentIsPerpendicular { get; set; }

        public bool RightSegmentIsPerpendicular { get; set; }

        public bool LeftSegmentMustRemainUnshorthened { get; set; }
    }
}
