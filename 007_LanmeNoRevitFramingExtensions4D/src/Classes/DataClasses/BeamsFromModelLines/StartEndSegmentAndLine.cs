/*
 * A line drawn to add a member from (BeamsFromModelLines): the segment the added member stands on,
 * by its line, beam and segment id.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines
{
    public class StartEndSegmentAndLine
    {
        public LineBeamAndSegmentUID CurrentSegment { get; set; }
    }
}
