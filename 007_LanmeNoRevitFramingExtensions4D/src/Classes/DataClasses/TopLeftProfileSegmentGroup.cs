/*
 * The left group of a frame's top profile segments, under the name the stored frames give it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class TopLeftProfileSegmentGroup : LeftProfileSegmentGroup<TopProfileSegment>
    {
    }
}
