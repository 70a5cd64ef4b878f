/*
 * The bottom segment of an opening's sill frame (the frame built below a sill).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class BottomFrameOpeningSegment : FrameOpeningSegment
    {
        public BottomFrameOpeningSegment()
        {
        }

        public BottomFrameOpeningSegment(Curve curve) : base(curve)
        {
        }
    }
}
