/*
 * Builds the outer outline of a frame as one ordered, continuous list of curves, ignoring
 * openings. The frame's updater supplies the offset top and bottom curve chains. The frame manager
 * supplies the leftmost and rightmost origins and the left-to-right direction. The end curves of
 * both chains are cut to planes through those two origins and then joined by two side links into a
 * loop.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services.AssemblyDimensions
{
    public class FrameOuterProfileWithoutOpenings
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameOuterProfileWithoutOpenings(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        public List<Curve> GetProfile()
        {
            return GetProfile(FramingUpdater.GetUpdaterForFrame(_frameHost, _frame));
        }

        private List<Curve> GetProfile(FramingUpdater updater)
        {
            // The trimming below treats index 0 of each chain as the left end and the last index
            // as the right end.
            updater.CalculateTopBottomLinesWithOffsetV2(out List<Curve> topCurves, out List<Curve> bottomCurves);
            XYZ mostLeftPoint = TotalFrameUtils.GetLeftRightOrigin(updater._frameManager, FramingExtensions4D.Frame.FrameSide.Left);
            XYZ mostRightPoint = TotalFrameUtils.GetLeftRightOrigin(updater._frameManager, FramingExtensions4D.Frame.FrameSide.Right);
            return GetCurvesInContinuousLoop(topCurves, bottomCurves, updater._frameManager.DatumPlane, mostLeftPoint, mostRightPoint);
        }

        private List<Curve> GetCurvesInContinuousLoop(List<Curve> topCurves, List<Curve> bottomCurves, FrameVectors frameVectors, XYZ mostLeftPoint, XYZ mostRightPoint)
        {
            try
            {
                if (topCurves.Any() && bottomCurves.Any())
                {
                    var blc = bottomCurves;

                    // Each end curve is first lengthened by 10 at both ends so it reaches the side
                    // plane even if it stops short. It is then rebuilt from the plane intersection
                    // to its far end point.
                    var pl = PlaneUtils.NewPlane(frameVectors.LeftToRight, mostLeftPoint);
                    topCurves[0] = LineUtils.NewLineBound(IntersectionUtils.CurvePlaneIntersection(CurveUtils.LenthenCurve(topCurves[0], 10, 10), pl, err: false), topCurves[0].GetEndPoint(1));
                    blc[0] = LineUtils.NewLineBound(IntersectionUtils.CurvePlaneIntersection(CurveUtils.LenthenCurve(blc[0], 10, 10), pl, err: false), blc[0].GetEndPoint(1));

                    var pr = PlaneUtils.NewPlane(frameVectors.LeftToRight.Negate(), mostRightPoint);
                    // On the right, the line runs from the intersection back to the start point,
                    // so it points leftwards, and the reversal below restores left-to-right
                    // direction.
                    topCurves[^1] = LineUtils.NewLineBound(IntersectionUtils.CurvePlaneIntersection(CurveUtils.LenthenCurve(topCurves.Last(), 10, 10), pr, err: false), topCurves.Last().GetEndPoint(0));
                    topCurves[^1] = LineUtils.ReverseLine(topCurves[^1] as Line);
                    blc[^1] = LineUtils.NewLineBound(IntersectionUtils.CurvePlaneIntersection(CurveUtils.LenthenCurve(blc.Last(), 10, 10), pr, err: false), blc.Last().GetEndPoint(0));
                    blc[^1] = LineUtils.ReverseLine(blc[^1] as Line);

                    // l1 joins the left ends from bottom to top, and l2 joins the right ends from
                    // bottom to top.
                    var l1 = LineUtils.NewLineBound(blc[0].GetEndPoint(0), topCurves[0].GetEndPoint(0));
                    var l2 = LineUtils.NewLineBound(blc.Last().GetEndPoint(1), topCurves.Last().GetEndPoint(1));

                    // first curve from start link
                    List<Curve> res = new() { l1 };
                    // add all top curves
                    res.AddRange(topCurves);
                    // add end link reversed
                    res.Add(l2.CreateReversed());
                    // reverse add all lower curves
                    blc.Reverse();
                    // Reversing both the order and each curve makes the bottom chain run right to
                    // left, so the loop closes at the start of l1.
                    blc = blc.Select(x => x.CreateReversed()).ToList();
                    res.AddRange(blc);

                    return res;
                }
            }
            catch { }
            // An empty chain or any exception during trimming yields an empty list.
            return new();
        }
    }
}
