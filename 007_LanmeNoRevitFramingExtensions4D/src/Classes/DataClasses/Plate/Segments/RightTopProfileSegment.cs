/*
 * A segment of the right group of a frame's top profile (from the right end to the ridge or the middle),
 * as the top profile calculator builds it.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    [Serializable]
    public class RightTopProfileSegment : TopProfileSegment
    {
        public RightTopProfileSegment()
        {
        }

        public RightTopProfileSegment(Curve curve, int number, FrameSide side) : base(curve, number, side)
        {
        }
    }
}
