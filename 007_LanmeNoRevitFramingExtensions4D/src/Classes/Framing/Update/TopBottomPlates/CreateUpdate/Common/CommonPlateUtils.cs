/*
 * Fits a plate curve to the frame by moving its ends by the frame's side offsets, then stores the
 * result on the segment. ApplyFrameEndsOffset first records the angle between the frame direction
 * and the curve. It then decides which curve end lies at the given side and applies that side's
 * offset there. When bothEnds is set, it also applies the opposite side's offset at the other end.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common
{
    public static class CommonPlateUtils
    {
        /// <summary>
        /// plane is used only to decide which end of insertCurve belongs to side. The segment's
        /// curve and length change only if every LenthenCurve call succeeds; otherwise the segment
        /// keeps its previous curve, although StartEndAngle is already set.
        /// </summary>
        public static void ApplyFrameEndsOffset(ProfileSegment segment, Curve insertCurve,
           FrameSide side, Plane plane, bool bothEnds, XYZ frameStartToEndDir, TotalFrame frame)
        {
            var insCurveV = insertCurve.GetVectorOfCurve();

            int curveOrientationPointsMode = 0;

            // Measured on the curve before any offset is applied.
            segment.StartEndAngle = AngleUtils.GetMinAngle(frameStartToEndDir, insCurveV);

            var isArc = insertCurve is Arc;

            try
            {
                XYZ p0 = CurveUtils.GetEndPoint(insertCurve, 0);
                XYZ p1 = CurveUtils.GetEndPoint(insertCurve, 1);

                ProfileSegmentUtils.GetCurvePointsOnPlane(out XYZ pc0, plane, insertCurve, p0, isArc, p1, out XYZ pc1);

                var isEndP0 = ProfileSegmentUtils.GetEndPointToTrim(plane, insertCurve, p0, p1, pc0, pc1);

                // Mode 0 means point 0 is the end at side, so side's offset goes to the curve
                // start and the opposite offset to its end; mode 1 swaps them. If the end test
                // throws, mode 0 stands.
                if (isEndP0)
                {
                    curveOrientationPointsMode = 0;
                }
                else
                {
                    curveOrientationPointsMode = 1;
                }
            }
            catch
            {
            }

            try
            {

                if (side == FrameSide.Left)
                {
                    var sOffset = frame.GetSideOffset(side);
                    // Dividing by the cosine of the pitch in radians turns the side offset into a
                    // length along the sloped curve, and the sign is then flipped. Example: a side
                    // offset of 0.1 and a pitch of π/3 (cosine 0.5) give -0.2.
                    var offset = (double)sOffset / Math.Cos(segment.Pitch);
                    offset = -offset;

                    if (curveOrientationPointsMode == 0)
                    {
                        insertCurve = insertCurve.LenthenCurve(offset, 0);
                    }
                    else
                    {
                        insertCurve = insertCurve.LenthenCurve(0, offset);
                    }

                    if (bothEnds)
                    {
                        sOffset = frame.GetSideOffset(FrameSide.Right);
                        offset = (double)sOffset / Math.Cos(segment.Pitch);
                        offset = -offset;

                        if (curveOrientationPointsMode == 0)
                        {
                            insertCurve = insertCurve.LenthenCurve(0, offset);
                        }
                        else
                        {
                            insertCurve = insertCurve.LenthenCurve(offset, 0);
                        }
                    }
                }

                if (side == FrameSide.Right)
                {
                    var sOffset = frame.GetSideOffset(FrameSide.Right);
                    var offset = (double)sOffset / Math.Cos(segment.Pitch);
                    offset = -offset;

                    if (curveOrientationPointsMode == 0)
                    {
                        insertCurve = insertCurve.LenthenCurve(offset, 0);
                    }
                    else
                    {
                        insertCurve = insertCurve.LenthenCurve(0, offset);
                    }

                    if (bothEnds)
                    {
                        sOffset = frame.GetSideOffset(FrameSide.Left);
                        offset = (double)sOffset / Math.Cos(segment.Pitch);
                        offset = -offset;

                        if (curveOrientationPointsMode == 0)
                        {
                            insertCurve = insertCurve.LenthenCurve(0, offset);
                        }
                        else
                        {
                            insertCurve = insertCurve.LenthenCurve(offset, 0);
                        }
                    }
                }

                // When side is neither Left nor Right, no offset is applied and the curve is
                // stored unchanged.
                segment.ProfileCurve.SetCurve(insertCurve);
                segment.Length = segment.ProfileCurve.GetLength();
            }
            catch
            {
            }
        }
    }
}
