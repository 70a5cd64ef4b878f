/*
 * A line drawn to add a member from (BeamsFromModelLines): the segment the added member stands on,
 * by its line, beam and segment id; for a horizontal member also the studs it runs between.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines
{
    public class StartEndSegmentAndLine
    {
        public LineBeamAndSegmentUID CurrentSegment { get; set; }

        /// <summary>The stud a horizontal member from the line starts at (left of the line).</summary>
        public LineBeamAndSegmentUID StartSegment { get; set; }

        /// <summary>The stud a horizontal member from the line ends at.</summary>
        public LineBeamAndSegmentUID EndSegment { get; set; }
    }
}
