/*
 * The offsets of a frame's profile from its host's outline: top, bottom, left and right, the
 * offsets of sloped top and bottom edges, whether each is measured off the frame's plane, and how
 * opening profiles follow the offset.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OffsetInfo
    {
        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }

        public double LeftOffset { get; set; }

        public double RightOffset { get; set; }

        public double TopSlopedOffset { get; set; }

        public double BottomSlopedOffset { get; set; }

        public bool TopOffsetIsNotOnFramePlane { get; set; }

        public bool BottomOffsetIsNotOnFramePlane { get; set; }

        public bool TopSlopedOffsetIsNotOnFramePlane { get; set; }

        public bool BottomSlopedOffsetIsNotOnFramePlane { get; set; }

        public bool RecalculateOpeningProfileAfterOffset { get; set; }

        public double OpeningDistanceFromBottomToCutOutProfile { get; set; }
    }
}
