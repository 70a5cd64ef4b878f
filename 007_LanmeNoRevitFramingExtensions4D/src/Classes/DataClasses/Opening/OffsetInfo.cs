/*
 * The offsets of a frame's profile from its host's outline: top, bottom, left and right, the
 * offsets of sloped top and bottom edges, whether each is measured off the frame's plane, and how
 * opening profiles follow the offset. Its four side offsets are those of OpeningOffsets, which
 * it extends, so it is handed on where an opening's offsets are asked for.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OffsetInfo : OpeningOffsets
    {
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
