/*
 * The V join data of a frame segment: whether its V joins are mitred and the join data of its start
 * and end (taken over from the host's wall join info or another segment).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VJoin;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class VJoinData
    {
        public VJoinData()
        {
        }

        public VJoinData(FrameJoinMiterType miterType)
        {
            MiterType = miterType;
        }

        public FrameJoinMiterType MiterType { get; set; }

        public VJoinsData Start { get; set; } = new VJoinsData();

        public VJoinsData End { get; set; } = new VJoinsData();

        public void SetStart(VJoinsData start) => Start = start ?? new VJoinsData();

        public void SetEnd(VJoinsData end) => End = end ?? new VJoinsData();

        public bool IsVJoinAndMittered() => MiterType == FrameJoinMiterType.Miter;

        public bool IsVJoinAndNonMittered() => MiterType == FrameJoinMiterType.NonMiter;
    }
}
