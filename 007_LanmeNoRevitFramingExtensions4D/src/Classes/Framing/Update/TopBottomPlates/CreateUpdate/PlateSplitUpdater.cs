/*
 * The insert curve of one piece of a split plate. A piece's LocationCurve lies on the plate's
 * profile line; the insert curve of the whole plate is that line moved to the plate's row and
 * lengthened at its ends. A piece keeps the whole plate's insert curve end at each end that is not
 * split, and ends at the split otherwise: where the split crosses the insert curve, square to the
 * plate when splits are set perpendicular, else along the frame's bottom-to-top direction.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public static class PlateSplitUpdater
    {
        public static Curve GetSplitInsertCurve(Curve unSplitInsertCurve, FramingBeam splitFramingBeam, FrameVectorBase fv)
        {
            if (unSplitInsertCurve == null || splitFramingBeam?.LocationCurve == null)
                return unSplitInsertCurve;

            XYZ start = unSplitInsertCurve.GetEndPoint(0);
            XYZ end = unSplitInsertCurve.GetEndPoint(1);
            XYZ direction = (end - start).Normalize();

            // The piece runs along the plate; its end nearer the insert curve's start is its start.
            XYZ pieceStart = splitFramingBeam.LocationCurve.StartPoint.GetXYZ();
            XYZ pieceEnd = splitFramingBeam.LocationCurve.EndPoint.GetXYZ();
            if ((pieceEnd - pieceStart).DotProduct(direction) < 0)
            {
                XYZ swap = pieceStart;
                pieceStart = pieceEnd;
                pieceEnd = swap;
            }

            XYZ splitNormal = GLOBAL_SETTINGS.SPLIT_TOP_BOTTOM_PLATE_PERPENDICULAR
                ? direction
                : fv.BottomToTop.CrossProduct(fv.Normal).Normalize();

            if (splitFramingBeam.HasStartSplitInfo() || splitFramingBeam.GetStartGapInLayerSplitInfo() != null)
                start = IntersectLineWithPlane(start, direction, pieceStart, splitNormal) ?? start;
            if (splitFramingBeam.HasEndSplitInfo() || splitFramingBeam.GetEndGapInLayerSplitInfo() != null)
                end = IntersectLineWithPlane(start, direction, pieceEnd, splitNormal) ?? end;

            if (start.IsAlmostEqualTo(end))
                return unSplitInsertCurve;
            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// Where the unbounded line through point along direction meets the plane through
        /// planeOrigin with planeNormal; null when they are parallel.
        /// </summary>
        private static XYZ IntersectLineWithPlane(XYZ point, XYZ direction, XYZ planeOrigin, XYZ planeNormal)
        {
            double denominator = direction.DotProduct(planeNormal);
            if (System.Math.Abs(denominator) < 1e-9)
                return null;
            double t = (planeOrigin - point).DotProduct(planeNormal) / denominator;
            return point + direction * t;
        }
    }
}
