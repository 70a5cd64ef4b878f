/*
 * Common ground of the plate mitres: the frame (dwi), the left and right segment groups joined in
 * one sequence along the frame, and the mitre of each two segments of the sequence that meet end
 * point to end point.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
public class PlatesEndPointMiterBase
{
    protected readonly TotalFrame dwi;

    public PlatesEndPointMiterBase(TotalFrame frame)
    {
        dwi = frame;
    }

    /// <summary>
    /// The left group's segments in their order, then the right group's in reverse order, so the
    /// sequence runs across the frame from one side to the other (as FramingUpdater walks them).
    /// </summary>
    protected List<T> GetSegmentsInSequence<T>(LeftProfileSegmentGroup<T> leftSegments, RightProfileSegmentGroup<T> rightSegments) where T : ProfileSegment
    {
        var result = new List<T>();
        if (leftSegments?.Segments != null)
            result.AddRange(leftSegments.Segments.Where(x => x?.ProfileCurve != null));
        if (rightSegments?.Segments != null)
            result.AddRange(Enumerable.Reverse(rightSegments.Segments).Where(x => x?.ProfileCurve != null));
        return result;
    }

    /// <summary>
    /// Each two neighbours of the sequence that share an end point get a mitre plane at that point,
    /// set as the lengthen of both meeting ends. Plates rotated by the slope are offset square to
    /// their curves, so their offset lines meet on the bisecting plane; plates not rotated are
    /// offset along bottom-to-top, so their offset lines meet on the plumb plane through the point.
    /// A joint with a perpendicular (bottom-to-top) segment is left to the perpendicular plates mitre.
    /// </summary>
    protected void EndPointToEndPointMiter<T>(List<T> segments, bool rotateBySlope) where T : ProfileSegment
    {
        var fv = dwi.CommonWallFrameInfo.FrameV;
        for (int i = 0; i + 1 < segments.Count; i++)
        {
            if (!TryGetJoint(segments[i], segments[i + 1], out XYZ point, out XYZ incoming, out XYZ outgoing, out int firstEnd, out int secondEnd))
                continue;
            if (IsPerpendicularJoint(incoming, outgoing, fv.BottomToTop))
                continue;

            XYZ normal = GetMiterNormal(incoming, outgoing, rotateBySlope, fv.LeftToRight);
            if (normal == null)
                continue;

            SetEndPlane(segments[i], firstEnd, Plane.CreateByNormalAndOrigin(normal, point));
            SetEndPlane(segments[i + 1], secondEnd, Plane.CreateByNormalAndOrigin(normal.Negate(), point));
        }
    }

    /// <summary>
    /// The point where the two segments meet, the unit direction arriving at it along the first
    /// and leaving it along the second, and which end (0 start, 1 end) of each meets there.
    /// </summary>
    public static bool TryGetJoint(ProfileSegment first, ProfileSegment second, out XYZ point, out XYZ incoming, out XYZ outgoing, out int firstEnd, out int secondEnd)
    {
        point = incoming = outgoing = null;
        firstEnd = secondEnd = 0;
        Curve a = first?.ProfileCurve?.GetCurve();
        Curve b = second?.ProfileCurve?.GetCurve();
        if (a == null || b == null)
            return false;

        for (int ea = 0; ea < 2; ea++)
        {
            for (int eb = 0; eb < 2; eb++)
            {
                if (!a.GetEndPoint(ea).IsAlmostEqualTo(b.GetEndPoint(eb)))
                    continue;
                point = a.GetEndPoint(ea);
                incoming = (point - a.GetEndPoint(1 - ea)).Normalize();
                outgoing = (b.GetEndPoint(1 - eb) - point).Normalize();
                firstEnd = ea;
                secondEnd = eb;
                return true;
            }
        }
        return false;
    }

    public static bool IsPerpendicularJoint(XYZ incoming, XYZ outgoing, XYZ bottomToTop)
    {
        return incoming.IsVectorsEqualAnySide(bottomToTop) || outgoing.IsVectorsEqualAnySide(bottomToTop);
    }

    /// <summary>
    /// The normal of the mitre plane, facing along the first segment out of the joint; null for a
    /// segment turning back on itself.
    /// </summary>
    public static XYZ GetMiterNormal(XYZ incoming, XYZ outgoing, bool rotateBySlope, XYZ leftToRight)
    {
        if (!rotateBySlope)
            return incoming.DotProduct(leftToRight) >= 0 ? leftToRight : leftToRight.Negate();

        XYZ sum = incoming + outgoing;
        if (sum.GetLength() < 1e-9)
            return null;
        return sum.Normalize();
    }

    /// <summary>
    /// The segment's start (end 0) or end (end 1) is lengthened to the plane, which other elements
    /// give it; its other settings stay.
    /// </summary>
    public static void SetEndPlane(ProfileSegment segment, int end, Plane plane)
    {
        // A lengthen plane faces out of the member: at the start against the curve, at the end along it.
        var lengthen = end == 0 ? segment.LeftLengthen : segment.RightLengthen;
        lengthen ??= new EndLengthen();
        lengthen.Plane = plane;
        lengthen.LengthenType = EndLengthenType.ExternallyLengthenedByOtherElements;
        if (end == 0)
            segment.LeftLengthen = lengthen;
        else
            segment.RightLengthen = lengthen;
    }
}
