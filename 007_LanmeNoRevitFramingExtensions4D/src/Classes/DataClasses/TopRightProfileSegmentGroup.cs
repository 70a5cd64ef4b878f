/*
 * The right group of a frame's top profile segments, under the name the stored frames give it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class TopRightProfileSegmentGroup : RightProfileSegmentGroup<TopProfileSegment>
    {
    }
}
