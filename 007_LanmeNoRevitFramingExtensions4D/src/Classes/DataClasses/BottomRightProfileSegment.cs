/*
 * A segment of the right group of a frame's bottom profile, as the bottom profile calculator builds it.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    [Serializable]
    public class BottomRightProfileSegment : BottomProfileSegment
    {
        public BottomRightProfileSegment()
        {
        }

        public BottomRightProfileSegment(Curve curve, int number, FrameSide side = FrameSide.Right) : base(curve, number, side)
        {
        }
    }
}
