/*
 * FrameSplits, the splits made on the frame's studs (kept apart from the plate splits). Written from
 * its caller (AdditionalHorizontalElementModify, which asks whether any stud was split).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public partial class FrameSplits
    {
        public SegmentSplits StudSplits { get; set; } = new SegmentSplits();
    }
}
