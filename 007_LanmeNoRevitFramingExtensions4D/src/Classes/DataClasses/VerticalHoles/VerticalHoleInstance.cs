/*
 * A hole (or detail) placed on a framing member: the segment holding the created element, what it is
 * hosted on, and the host member and the studs it lies between (EndStudSegment is null when only one
 * stud bounds it).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles
{
    public class VerticalHoleInstance
    {
        public FrameSegment CreatedSegment { get; set; }

        public VerticalHoleHostType HostedOn { get; set; }

        public LineBeamAndSegmentUID HostSegment { get; set; }

        public LineBeamAndSegmentUID StartStudSegment { get; set; }

        public LineBeamAndSegmentUID EndStudSegment { get; set; }
    }
}
