using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class MitterByParameters
    {
        /// <summary>
        /// Whether a segment's pitch is taken as a right angle to its neighbour (so the neighbour may be
        /// shortened to it) rather than as a perpendicular the neighbour runs past: only when the segment
        /// group is mitred and the pitch is +-90 degrees.
        /// </summary>
        public static bool IsAngle90(double pitch, bool mitterSegmentGroup)
        {
            return mitterSegmentGroup && DoubleUtilities.IsDoublesEqual(Math.Abs(pitch), Math.PI / 2);
        }

        /// <summary>
        /// Fills the end planes of a header's or sill's plate segments as the tool settings ask. Where two
        /// segments of the sequence (left ones, then right ones from the far end) meet end to end, both
        /// ends get the mitre plane when the plates are mitred, or each a plane square to its own curve
        /// when the mitre is off and applyMitterOff says so; joints with a perpendicular (bottom-to-top)
        /// segment and segments not longer than offsetToSkipFilling are left as they are. When
        /// allowExtendEnds, the two outer ends are lengthened by what endOffset gives (isStart, segment).
        /// The header's plates lie above their profile and the sill's below; the planes through the
        /// joints serve both (isHeader).
        /// </summary>
        public static void FillMiterByParameterValues<T>(XYZ bottomToTop, bool allowExtendEnds, double offsetToSkipFilling,
            Func<bool, ProfileSegment, double> endOffset, TotalFrame frame, bool rotateBySlope, List<T> leftSegments,
            List<T> rightSegments, bool isHeader, bool miterTopBottomPlates, bool applyMitterOff) where T : ProfileSegment
        {
            var sequence = (leftSegments ?? new List<T>()).Concat(Enumerable.Reverse(rightSegments ?? new List<T>()))
                .Where(x => x?.ProfileCurve?.GetCurve() != null).ToList();
            if (sequence.Count == 0)
                return;

            var leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            int outerStartEnd = 0, outerEndEnd = 1;
            for (int i = 0; i + 1 < sequence.Count; i++)
            {
                if (!PlatesEndPointMiterBase.TryGetJoint(sequence[i], sequence[i + 1], out XYZ point, out XYZ incoming, out XYZ outgoing, out int firstEnd, out int secondEnd))
                    continue;
                if (i == 0)
                    outerStartEnd = 1 - firstEnd;
                if (i + 2 == sequence.Count)
                    outerEndEnd = 1 - secondEnd;
                if (PlatesEndPointMiterBase.IsPerpendicularJoint(incoming, outgoing, bottomToTop)
                    || sequence[i].ProfileCurve.GetCurve().Length <= offsetToSkipFilling
                    || sequence[i + 1].ProfileCurve.GetCurve().Length <= offsetToSkipFilling)
                    continue;

                if (miterTopBottomPlates)
                {
                    XYZ normal = PlatesEndPointMiterBase.GetMiterNormal(incoming, outgoing, rotateBySlope, leftToRight);
                    if (normal == null)
                        continue;
                    PlatesEndPointMiterBase.SetEndPlane(sequence[i], firstEnd, Plane.CreateByNormalAndOrigin(normal, point));
                    PlatesEndPointMiterBase.SetEndPlane(sequence[i + 1], secondEnd, Plane.CreateByNormalAndOrigin(normal.Negate(), point));
                }
                else if (applyMitterOff)
                {
                    PlatesEndPointMiterBase.SetEndPlane(sequence[i], firstEnd, Plane.CreateByNormalAndOrigin(incoming, point));
                    PlatesEndPointMiterBase.SetEndPlane(sequence[i + 1], secondEnd, Plane.CreateByNormalAndOrigin(outgoing.Negate(), point));
                }
            }

            if (!allowExtendEnds || endOffset == null)
                return;
            LengthenOuterEnd(sequence[0], outerStartEnd, endOffset(true, sequence[0]));
            LengthenOuterEnd(sequence[sequence.Count - 1], outerEndEnd, endOffset(false, sequence[sequence.Count - 1]));
        }

        private static void LengthenOuterEnd(ProfileSegment segment, int end, double offset)
        {
            if (DoubleUtilities.IsDoublesEqual(offset, 0))
                return;
            Curve curve = segment.ProfileCurve.GetCurve();
            XYZ point = curve.GetEndPoint(end);
            XYZ outward = (point - curve.GetEndPoint(1 - end)).Normalize();
            var lengthen = EndLengthen.CreateOrSetToPoint(end == 0 ? segment.LeftLengthen : segment.RightLengthen, point, outward, offset);
            if (end == 0)
                segment.LeftLengthen = lengthen;
            else
                segment.RightLengthen = lengthen;
        }
    }
}
