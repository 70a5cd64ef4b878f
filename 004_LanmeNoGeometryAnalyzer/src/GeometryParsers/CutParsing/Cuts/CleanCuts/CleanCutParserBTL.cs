/*
 * Turns a detected straight cut on a beam into one machine operation with angle, bevel, insertion
 * point, distance from start and depth, measured against the beam's named planes in BP. Both
 * methods follow the same path: set the operation to a 90° angle and bevel, relabel Left/Right
 * from the first cut face's normal, then intersect the cut plane with beam planes to get lines and
 * measure angles on them. Calculate measures across TopSide and reaches down to TableSide.
 * CalculateWithNegativeDistanceFromStart works from the Back and Top planes and also fills a cut
 * width. Both methods write into cut.Position and can return null, an empty list or a one-item
 * list.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts
{
    public class CleanCutParserBTL : ICutParser
    {
        /// <summary>
        /// Returns null when the cut plane gives no line on TopSide or the plan angle falls outside
        /// 3°–170°. Returns an empty list when cut is null or any step throws, and otherwise one
        /// operation, so callers must handle both null and empty.
        /// </summary>
        public List<ICut> Calculate(IParsedElement parsedElement, CutInfo cut)
        {
            try
            {
                if (cut != null)
                {
                    // The 90° angle and bevel stay only when the cut has no faces; the face branch
                    // overwrites both.
                    var cutOp = new MachineOperation(cut);
                    cutOp.Angle = 90d.ToRadians();
                    cutOp.Bevel = 90d.ToRadians();

                    if (!cut.CutFaces.IsNullOrEmptyIList())
                    {
                        // Only the first cut face is read: its normal and center decide the side,
                        // and its plane drives every intersection below.
                        XYZ normal = cut.CutFaces[0].N;
                        XYZ center1 = cut.CutFaces[0].F.GetFaceCenter();

                        // The face center is pushed far along the normal so that the front test
                        // follows the normal's direction rather than where the face sits. A Left
                        // cut that does not face beyond the Left plane is relabelled Right, and
                        // the reverse for Right; this writes back into the caller's CutInfo.
                        if (cut.Position == CutPosition.Left)
                        {
                            if (!(((center1 + normal * 1000000d).IsPointInFrontOfPlane(parsedElement.BP.Left, false))))
                            {
                                cut.Position = CutPosition.Right;
                            }
                        }
                        else if (cut.Position == CutPosition.Right && !((center1 + normal * 1000000d).IsPointInFrontOfPlane(parsedElement.BP.Right, false)))
                        {
                            cut.Position = CutPosition.Left;
                        }

                        var cutPlane = PlaneUtils.NewPlane(cut.CutFaces[0].N, cut.CutFaces[0].F.GetNotTransformedOrigin());
                        // This is the cut plane's trace on the beam's top side; with no line there
                        // is nothing to measure, and the method returns null rather than an empty
                        // list.
                        var intersectionLineTable = IntersectionUtils.PlanePlaneIntersection(cutPlane, parsedElement.BP.TopSide);
                        if (intersectionLineTable == null)
                        {
                            return null;
                        }
                        // Clipping the trace between the two fence sides gives the cut's line
                        // across the top, from the FenceSideOp point p2 to the FenceSide point p1.
                        // Both angle formulas below read its direction.
                        var p2 = parsedElement.BP.FenceSideOp.Intersect(intersectionLineTable, true);
                        var p1 = parsedElement.BP.FenceSide.Intersect(intersectionLineTable, true);
                        var insertionPointLine = p2.NewLine(p1, true);

                        // The plan angle is measured on TopSide from the Right plane's normal to
                        // the line. A Right cut instead measures from the line to the Left normal,
                        // so operand order decides which way round the angle runs.
                        cutOp.Angle = parsedElement.BP.Right.Normal.GetAngleOnPlane(insertionPointLine.Direction(), parsedElement.BP.TopSide, false, false, false);
                        if (cut.Position == CutPosition.Right)
                        {
                            cutOp.Angle = insertionPointLine.Direction().GetAngleOnPlane(parsedElement.BP.Left.Normal, parsedElement.BP.TopSide, false, false, false);
                        }

                        // The check uses rounded decimal degrees: 2° or 175° returns null and 90°
                        // passes, and nothing after this runs for a rejected angle.
                        var testAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cutOp.Angle, parsedElement.E.Document);
                        if (testAngle < 3 || testAngle > 170)
                        {
                            return null; ;
                        }

                        // The insertion point is the same FenceSideOp crossing as p2, and its
                        // distance is measured from the beam's start plane.
                        cutOp.InsertionPoint = parsedElement.BP.FenceSideOp.Intersect(intersectionLineTable, true);
                        cutOp.DistanceFromStart1 = cutOp.InsertionPoint.DistanceFromStart(parsedElement.BP.StartPlaneForDistance);

                        // A plane through the midpoint of the top line, perpendicular to it,
                        // slices the cut plane along its slope. Clipping that slice between
                        // TopSide and TableSide gives the depth line whose direction sets the
                        // bevel.
                        var cutDepthPlane = insertionPointLine.MiddlePoint().NewPlane(insertionPointLine.Direction().Negate());
                        Curve intersectionLineDepth = IntersectionUtils.PlanePlaneIntersection(cutPlane, cutDepthPlane);
                        var p1Depth = parsedElement.BP.TopSide.Intersect(intersectionLineDepth, true);
                        var p2Depth = parsedElement.BP.TableSide.Intersect(intersectionLineDepth, true);
                        intersectionLineDepth = p1Depth.NewLine(p2Depth, true);

                        // The face normal projected onto TopSide and reversed is the bevel
                        // reference; as with the angle, a Right cut swaps the operand order.
                        var fence = VectorUtils.GetVectorOnPlane(normal, parsedElement.BP.TopSide).Negate();
                        cutOp.Bevel = intersectionLineDepth.Direction().GetAngleOnPlane(fence, cutDepthPlane, false, false, false);
                        if (cut.Position == CutPosition.Right)
                        {
                            cutOp.Bevel = fence.GetAngleOnPlane(intersectionLineDepth.Direction(), cutDepthPlane, false, false, false);
                        }
                        var testBevel = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cutOp.Bevel, parsedElement.E.Document);
                        // Depth is the perpendicular distance from the insertion point to
                        // TableSide, found through its projection on that plane.
                        cutOp.CutDepth = cutOp.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.TableSide, cutOp.InsertionPoint));
                        // ActualPosition is set to TopSide only on this face branch; face-less
                        // cuts do not set it here.
                        cutOp.ActualPosition = CutPosition.TopSide;
                    }
                    else if (cut.Position == CutPosition.Left)
                    {
                        // Without faces the cut is treated as a plain end cut: a Left cut sits at
                        // distance 0, and any other position at LC_by_Solids' approximate length.
                        cutOp.DistanceFromStart1 = 0;
                    }
                    else
                    {
                        cutOp.DistanceFromStart1 = parsedElement.LC_by_Solids.ApproximateLength;
                    }

                    cutOp.Type = CutType.Cut;
                    return new List<ICut>() { cutOp };
                }
            }
            catch (Exception e)
            {

            }
            // Reached when cut is null or an exception was caught above; the exception itself is
            // dropped.
            return new List<ICut>();
        }

        /// <summary>
        /// Keeps the contract of Calculate: null for a missing plane intersection or an
        /// out-of-range angle, an empty list for a null cut or an exception. Here the geometry
        /// comes from the Back and Top planes, and the result also carries CutWidth.
        /// </summary>
        public List<ICut> CalculateWithNegativeDistanceFromStart(IParsedElement parsedElement, CutInfo cut)
        {
            try
            {
                if (cut != null)
                {
                    var cutOp = new MachineOperation(cut);
                    cutOp.Angle = 90d.ToRadians();
                    cutOp.Bevel = 90d.ToRadians();

                    if (!cut.CutFaces.IsNullOrEmptyIList())
                    {
                        XYZ normal = cut.CutFaces[0].N;
                        XYZ center1 = cut.CutFaces[0].F.GetFaceCenter();

                        if (cut.Position == CutPosition.Left)
                        {
                            if (!(((center1 + normal * 1000000d).IsPointInFrontOfPlane(parsedElement.BP.Left))))
                            {
                                cut.Position = CutPosition.Right;
                            }
                        }
                        else if (cut.Position == CutPosition.Right && !((center1 + normal * 1000000d).IsPointInFrontOfPlane(parsedElement.BP.Right)))
                        {
                            cut.Position = CutPosition.Left;
                        }

                        // The angle is taken directly from the face normal: the angle from the
                        // Bottom normal to it on the PV.Front plane, passed through
                        // RecalculateAngle before the same 3°–170° check.
                        var angle1 = parsedElement.BP.Bottom.Normal.AngleOnPlaneTo(normal, parsedElement.PV.Front);
                        cutOp.Angle = angle1.RecalculateAngle();

                        var testAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cutOp.Angle, parsedElement.E.Document);
                        if (testAngle < 3 || testAngle > 170)
                        {
                            return null; ;
                        }

                        var plane = LanmeNo.Geometry.PlaneUtils.NewPlane(cut.CutFaces[0].N,
                            LanmeNo.Geometry.FaceUtils.GetNotTransformedOrigin(cut.CutFaces[0].F));

                        var planeD = parsedElement.BP.Back;
                        // This is the cut plane's trace on Back; its direction defines the
                        // cross-section used for the bevel, and the line is reused for the
                        // insertion point.
                        var intersectionLineB = IntersectionUtils.PlanePlaneIntersection(plane, planeD);
                        if (intersectionLineB == null)
                        {
                            return null;
                        }

                        //intersection on plane
                        var normalPlane = PlaneUtils.NewPlane(intersectionLineB.Direction, center1);
                        // In a plane perpendicular to the Back trace and through the face center,
                        // this takes the in-plane directions of the cut plane and of Back. The
                        // first is turned to point in front of Front, and for Right cuts the
                        // second is turned to point in front of Left, so the bevel is read between
                        // consistently oriented directions.
                        var normalCutPlane = IntersectionUtils.PlanePlaneIntersection(normalPlane, plane).Direction.Normalize();
                        var normalBottom = IntersectionUtils.PlanePlaneIntersection(normalPlane, planeD).Direction.Normalize();
                        var normalBottomTestPoint = center1 + normalBottom * 1000000d;
                        if (!PlaneUtils.IsPointInFrontOfPlaneByNormal(center1 + normalCutPlane * 1000000d, parsedElement.BP.Front, false, 0.017))
                        {
                            normalCutPlane = normalCutPlane.Negate();
                        }
                        if (cut.Position == CutPosition.Right && !PlaneUtils.IsPointInFrontOfPlaneByNormal(normalBottomTestPoint, parsedElement.BP.Left, false, 0.017))
                        {
                            normalBottom = normalBottom.Negate();
                        }

                        // The bevel is the angle from the cut-plane direction to the Back
                        // direction about the cross-section normal, passed through
                        // RecalculateAngle.
                        var angleBev = normalCutPlane.AngleOnPlaneTo(normalBottom, normalPlane.Normal);
                        cutOp.Bevel = angleBev.RecalculateAngle();

                        if (cut.Position == CutPosition.Left)
                        {
                            cutOp.DistanceFromStart1 = (parsedElement.L_by_Solids);
                        }

                        //depth
                        var planeE = parsedElement.BP.Top;
                        // A missing trace on Top also returns null. Both traces lie in the cut
                        // plane, so the point where they cross is the insertion point.
                        var intersectionLineTable = IntersectionUtils.PlanePlaneIntersection(plane, planeE);
                        if (intersectionLineTable == null)
                        {
                            return null;
                        }
                        cutOp.InsertionPoint = IntersectionUtils.GetLinesIntersectionPoint(intersectionLineB, intersectionLineTable);

                        cutOp.DistanceFromStart1 = cutOp.InsertionPoint.DistanceFromStart(parsedElement.BP.StartPlaneForDistance);
                        var cutDepthNormal = intersectionLineB.Direction;
                        if (!PlaneUtils.IsPointInFrontOfPlaneByNormal(cutOp.InsertionPoint + intersectionLineB.Direction * 10d, planeE, false, 0.017))
                        {
                            cutDepthNormal = cutDepthNormal.Negate();
                        }

                        // Depth is the perpendicular distance to TopSide and width the
                        // perpendicular distance to FenceSideOp, each found through a projection
                        // onto that plane.
                        cutOp.CutDepth = cutOp.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.TopSide, cutOp.InsertionPoint));
                        cutOp.CutWidth = cutOp.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.FenceSideOp, cutOp.InsertionPoint));
                    }
                    else if (cut.Position == CutPosition.Left)
                    {
                        // With no faces, the same end-cut fallback as Calculate applies.
                        cutOp.DistanceFromStart1 = 0;
                    }
                    else
                    {
                        cutOp.DistanceFromStart1 = parsedElement.LC_by_Solids.ApproximateLength;
                    }

                    cutOp.Type = CutType.Cut;
                    return new List<ICut>() { cutOp };
                }
            }
            catch (Exception e)
            {

            }
            // A null cut or a caught exception ends here with an empty list.
            return new List<ICut>();
        }


    }
}
