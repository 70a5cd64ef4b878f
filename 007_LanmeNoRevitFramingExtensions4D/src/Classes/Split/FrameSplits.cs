/*
 * The splits made on a frame's members as a whole (its plates, as the plate splitter keeps them) or
 * on a nogging manager's rows; stored with the frame.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public partial class FrameSplits : SegmentSplits
    {
    }
}
