/*
 * The top segment of an opening's header frame (the frame built above a header).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class TopFrameOpeningSegment : FrameOpeningSegment
    {
        public TopFrameOpeningSegment()
        {
        }

        public TopFrameOpeningSegment(Curve curve) : base(curve)
        {
        }
    }
}
