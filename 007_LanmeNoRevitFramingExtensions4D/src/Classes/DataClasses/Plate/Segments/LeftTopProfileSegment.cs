/*
 * A segment of the left group of a frame's top profile (from the left end to the ridge or the middle),
 * as the top profile calculator builds it.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    [Serializable]
    public class LeftTopProfileSegment : TopProfileSegment
    {
        public LeftTopProfileSegment()
        {
        }

        public LeftTopProfileSegment(Curve curve, int number, FrameSide side) : base(curve, number, side)
        {
        }
    }
}
