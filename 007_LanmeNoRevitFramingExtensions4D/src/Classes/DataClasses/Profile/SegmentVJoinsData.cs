/*
 * The V-join data of a profile segment's two ends, taken over from the wall connections at the
 * frame's start and end (or from the segment an uncut plate replaces).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VJoin;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class SegmentVJoinsData
    {
        public VJoinsData Start { get; private set; } = new VJoinsData();

        public VJoinsData End { get; private set; } = new VJoinsData();

        public void SetStart(VJoinsData start)
        {
            Start = start ?? new VJoinsData();
        }

        public void SetEnd(VJoinsData end)
        {
            End = end ?? new VJoinsData();
        }
    }
}
