/*
 * Holds one bay between two consecutive intersections, its order number and, once it is created,
 * the frame nogging for that bay.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays {
    public class NoggingSegment {
        public CurveAndSegmentInfo StartIntersection;
        public CurveAndSegmentInfo EndIntersection;
        public HorizontalFrameSegment NoggingSegmentInFrame;
        /// <summary>
        /// Bay index used for the repeat and corner rules, and for telling whether two bays are
        /// neighbours.
        /// </summary>
        public readonly int Number;
        public NoggingSegment(
            CurveAndSegmentInfo startIntersection,
            CurveAndSegmentInfo endIntersection,
            int number) {
            StartIntersection = startIntersection;
            EndIntersection = endIntersection;
            Number = number;
        }
    }
}
