/*
 * Sheathing settings for openings up to a width (ToWidth): how far the sheathing keeps from the
 * opening on each side and how it is split vertically beside the opening.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class OpeningWidthSettings
    {
        public double ToWidth { get; set; }

        public double LeftOffset { get; set; }

        public double RightOffset { get; set; }

        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }

        public SplitVerticalyNearOpeningType VerticalSplitType { get; set; }

        public bool HasLeftRightOffset()
        {
            return LeftOffset != 0 || RightOffset != 0;
        }
    }
}
