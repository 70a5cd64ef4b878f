/*
 * A segment of the left group of a frame's bottom profile, as the bottom profile calculator builds it.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    [Serializable]
    public class BottomLeftProfileSegment : BottomProfileSegment
    {
        public BottomLeftProfileSegment()
        {
        }

        public BottomLeftProfileSegment(Curve curve, int number, FrameSide side = FrameSide.Left) : base(curve, number, side)
        {
        }
    }
}
