/*
 * Builds a closed outline of a frame from its top and bottom curve chains and answers whether
 * points lie inside it. The constructor first trims the end curves at a left and a right plane and
 * joins them with vertical connectors. If either list is empty or that step throws, it falls back
 * to a point outline made from the raw curve endpoints. If that also fails, no polygon is stored
 * and IsPointInFrame reports every point as inside. GetFramePolygon collects these inputs from a
 * FramingUpdater.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Line = Autodesk.Revit.DB.Line;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;

public class FramePolygon
{
    public FramePolygon(List<Curve> topCurves, List<Curve> bottomCurves, FrameVectors frameVectors, XYZ mostLeftPoint,
        XYZ mostRightPoint)
    {
        try
        {
            // toError chooses the endpoint fallback; it is set when either list is empty or when
            // the trimmed build throws.
            var toError = false;
            if (topCurves.Any() && bottomCurves.Any())
            {
                try
                {
                    // Copies are made so that replacing the first and last entries leaves the
                    // lists passed in unchanged on this path.
                    var bottomCurvesTmp = new List<Curve>(bottomCurves);
                    var topCurvesTmp = new List<Curve>(topCurves);
                    // The left plane has normal LeftToRight and passes through mostLeftPoint. Each
                    // first curve is lengthened by 10 at both ends so it can reach the plane. The
                    // intersection point becomes the new start, and the original end is kept.
                    var plane = PlaneUtils.NewPlane(frameVectors.LeftToRight, mostLeftPoint);
                    topCurvesTmp[0] =
                        LineUtils.NewLineBound(
                            IntersectionUtils.CurvePlaneIntersection(
                                CurveUtils.LenthenCurve(topCurvesTmp[0], 10, 10), plane, false),
                            topCurvesTmp[0]
                                .GetEndPoint(1));
                    bottomCurvesTmp[0] =
                        LineUtils.NewLineBound(
                            IntersectionUtils.CurvePlaneIntersection(
                                CurveUtils.LenthenCurve(bottomCurvesTmp[0], 10, 10), plane, false),
                            bottomCurvesTmp[0].GetEndPoint(1));

                    // The right plane faces the other way and passes through mostRightPoint. The
                    // last curve is rebuilt from the intersection to its original start and then
                    // reversed, so it runs from its start to the right plane.
                    var plane2 = PlaneUtils.NewPlane(frameVectors.LeftToRight.Negate(), mostRightPoint);
                    topCurvesTmp[^1] = LineUtils.NewLineBound(
                        IntersectionUtils.CurvePlaneIntersection(
                            CurveUtils.LenthenCurve(topCurvesTmp.Last(), 10, 10), plane2, false),
                        topCurvesTmp.Last().GetEndPoint(0));
                    topCurvesTmp[^1] = (topCurvesTmp[^1] as Line).ReverseLine();
                    bottomCurvesTmp[^1] =
                        LineUtils.NewLineBound(
                            IntersectionUtils.CurvePlaneIntersection(
                                CurveUtils.LenthenCurve(bottomCurvesTmp.Last(), 10, 10), plane2, false),
                            bottomCurvesTmp.Last().GetEndPoint(0));
                    bottomCurvesTmp[^1] = (bottomCurvesTmp[^1] as Line).ReverseLine();

                    // The left connector runs from the bottom start to the top start, and the
                    // right connector from the bottom end to the top end. The list is ordered:
                    // left connector, top chain, right connector, bottom chain.
                    var leftConnector =
                        LineUtils.NewLineBound(bottomCurvesTmp[0].GetEndPoint(0), topCurvesTmp[0].GetEndPoint(0));
                    var rightConnector =
                        LineUtils.NewLineBound(bottomCurvesTmp.Last().GetEndPoint(1),
                            topCurvesTmp.Last().GetEndPoint(1));
                    var topBottomSorted = new List<Curve>();
                    topBottomSorted.Add(leftConnector);
                    topBottomSorted.AddRange(topCurvesTmp);
                    topBottomSorted.Add(rightConnector);
                    topBottomSorted.AddRange(bottomCurvesTmp);

                    _polygon = new AcPolygon(topBottomSorted, frameVectors.LeftToRight, frameVectors.BottomToTop);
                }
                catch
                {
                    toError = true;
                }
            }
            else
            {
                toError = true;
            }

            if (toError)
            {
                // The fallback reverses the passed bottomCurves list itself, in place.
                var topBottomSorted = new List<Curve>();
                topBottomSorted.AddRange(topCurves);
                bottomCurves.Reverse();
                bottomCurves.ForEach(bc => topBottomSorted.Add((bc as Line).ReverseLine()));
                // Top endpoints are added from left to right. The reversed bottom curves then add
                // end before start, so the points go along the top and come back along the bottom.
                var lineList = new List<XYZ>();
                foreach (var c in topCurves)
                {
                    lineList.Add(CurveUtils.GetEndPoint(c, 0));
                    lineList.Add(CurveUtils.GetEndPoint(c, 1));
                }

                foreach (var c in bottomCurves)
                {
                    lineList.Add(CurveUtils.GetEndPoint(c, 1));
                    lineList.Add(CurveUtils.GetEndPoint(c, 0));
                }

                _polygon = new AcPolygon(lineList, frameVectors.LeftToRight, frameVectors.BottomToTop);
            }
        }
        catch
        {
            // ignored
        }
    }


    /// <summary>
    /// With no polygon, every point counts as inside, so a frame whose outline could not be built
    /// never excludes anything. The frame plane is passed only when datumPlane is given.
    /// </summary>
    public bool IsPointInFrame(XYZ point, bool canBeOnEdge = false, FrameDatumPlane datumPlane = null,
        bool checkOnlyWithIntersection = false)
    {
        if (_polygon == null)
        {
            return true;
        }

        return _polygon.IsPointInPolygon(point, canBeOnEdge, true, false, datumPlane?.FramePlane,
            checkOnlyWithIntersection);
    }

    /// <summary>
    /// The updater supplies the offset top and bottom lines. The frame manager fills point0 and
    /// point1 as the start and end points for vertical stud placement along LeftToRight, and these
    /// become the most-left and most-right points.
    /// </summary>
    public static FramePolygon GetFramePolygon(FramingUpdater updater)
    {
        updater.CalculateTopBottomLinesWithOffset(out var topCurves, out var bottomCurves);
        XYZ point0 = null;
        XYZ point1 = null;
        updater._frameManager.GetStartEndPointsForVerticalStudPlacement(updater._frame, updater._frame.CommonWallFrameInfo.FrameV.LeftToRight, ref point0, ref point1);

        return new FramePolygon(topCurves, bottomCurves, updater._frameManager.DatumPlane, point0, point1);
    }

     /// <summary>
     /// Null when both ways of building the outline failed; Draw and IsPointInFrame check for this.
     /// </summary>
     private readonly AcPolygon? _polygon;

    public void Draw(Document doc)
    {
        if (_polygon != null)
        {
            _polygon.Draw(doc);
        }
    }
}
