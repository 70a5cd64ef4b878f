/*
 * What the top and bottom insert line calculators share. LengthenToPlanes: a segment's curve moved
 * off its centre line (to a member's insert line) is brought back to the segment's length: its ends
 * go onto the planes through the segment's end points across the segment (or through the points
 * given). Written from its callers (BottomPlateUpdater, NoggingBlockUpdater).
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public static partial class ProfileInsertLineCalculator
    {
        /// <summary>
        /// The moved line cut (or lengthened) to the planes across the segment through start and
        /// end (the ends of the segment's curve when not given). Other curves are returned as they are.
        /// </summary>
        public static Curve LengthenToPlanes(Curve curve, IProfileCurve segment, XYZ start = null, XYZ end = null)
        {
            var segmentCurve = segment?.ProfileCurve?.GetCurve();
            if (curve is not Line line || segmentCurve == null)
                return curve;

            start ??= segmentCurve.GetEndPoint(0);
            end ??= segmentCurve.GetEndPoint(1);
            XYZ across = (segmentCurve.GetEndPoint(1) - segmentCurve.GetEndPoint(0)).Normalize();
            XYZ origin = line.GetEndPoint(0);
            XYZ direction = (line.GetEndPoint(1) - origin).Normalize();
            double along = direction.DotProduct(across);
            if (System.Math.Abs(along) < 1e-9)
                return curve;

            XYZ newStart = origin + direction * ((start - origin).DotProduct(across) / along);
            XYZ newEnd = origin + direction * ((end - origin).DotProduct(across) / along);
            if (newStart.DistanceTo(newEnd) < 1e-9)
                return curve;
            return Line.CreateBound(newStart, newEnd);
        }
    }
}
