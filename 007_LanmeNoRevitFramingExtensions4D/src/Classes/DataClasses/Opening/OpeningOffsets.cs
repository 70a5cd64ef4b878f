/*
 * The clear offsets of an opening's framing from the opening's outline, on each of its four
 * sides, in feet. OnlyOffsetCurves makes the profile offseter move the outline curves alone.
 */
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningOffsets
    {
        public double LeftOffset { get; set; }
        public double RightOffset { get; set; }
        public double TopOffset { get; set; }
        public double BottomOffset { get; set; }
        public bool OnlyOffsetCurves { get; set; }

        public void ClearLeftOffset()
        {
            LeftOffset = 0;
        }

        public void ClearRightOffset()
        {
            RightOffset = 0;
        }

        public double GetOffsetBySide(FrameSide side)
        {
            return side == FrameSide.Left ? LeftOffset : RightOffset;
        }
    }
}
