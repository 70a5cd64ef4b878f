/*
 * The left group of a frame's bottom profile segments, under the name the stored frames give it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class BottomLeftProfileSegmentGroup : LeftProfileSegmentGroup<BottomProfileSegment>
    {
    }
}
