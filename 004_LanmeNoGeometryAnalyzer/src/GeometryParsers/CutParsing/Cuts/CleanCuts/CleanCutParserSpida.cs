/*
 * Turns a clean end cut on a beam into a single MachineOperation that holds its angle, bevel,
 * insertion point, distance from the beam start and depth. Both methods start from a 90-degree
 * angle and bevel and correct the cut side against the beam's Left or Right plane, writing the
 * corrected side back into the caller's CutInfo. They then derive the geometry from the first cut
 * face by intersecting its plane with the beam's planes. Calculate measures the angle on the top
 * side between the two fence sides. CalculateWithNegativeDistanceFromStart measures it against the
 * bottom normal and builds the insertion point from the back and top planes. Angles outside 3 to
 * 170 degrees and failed plane intersections yield null, and exceptions are traced and give an
 * empty list.
 */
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

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;

public class CleanCutParserSpida : ICutParser
{
    public List<ICut> Calculate(IParsedElement parsedElement, CutInfo? cut)
    {
        try
        {
            if (cut is not null)
            {
                var machineOperation = new MachineOperation(cut);
                // These PI/2 defaults stay in place when the cut has no faces, so a cut without
                // faces is reported as a square 90-degree cut.
                machineOperation.Angle = Math.PI / 2;
                machineOperation.Bevel = Math.PI / 2;
                if (!CollectionUtils.IsNullOrEmptyIList(cut.CutFaces))
                {
                    var normal = cut.CutFaces[0].N;
                    var faceCenter = cut.CutFaces[0].F.GetFaceCenter();
                    // The side is checked by stepping 1,000,000 units from the face centre along
                    // its normal. If that point is not in front of the Left plane, the cut is
                    // relabelled Right, and the reverse is done for Right. This changes the
                    // CutInfo passed in, so the caller sees the corrected position.
                    if (cut.Position == CutPosition.Left)
                    {
                        if (!(faceCenter + normal * 1000000).IsPointInFrontOfPlane((parsedElement.BP.Left)))
                        {
                            cut.Position = CutPosition.Right;
                        }
                    }
                    else
                    {
                        if (cut.Position == CutPosition.Right)
                        {
                            if (!(faceCenter + normal * 1000000).IsPointInFrontOfPlane((parsedElement.BP.Right)))
                            {
                                cut.Position = CutPosition.Left;
                            }
                        }
                    }

                    var cutFacePlane = PlaneUtils.NewPlane(cut.CutFaces[0].N, cut.CutFaces[0].F.GetNotTransformedOrigin());
                    var faceTopSideIntersection =
                        IntersectionUtils.PlanePlaneIntersection(cutFacePlane, parsedElement.BP.TopSide);
                    // A face parallel to the top side has no intersection line; in that case the
                    // method returns null, not the empty list used for exceptions.
                    if (faceTopSideIntersection is null)
                    {
                        return null;
                    }

                    // The cut's trace on the top side is clipped between the fence side and the
                    // opposite fence side, giving a segment across the beam width whose direction
                    // defines the angle.
                    var point_6_2 = parsedElement.BP.FenceSide.Intersect(faceTopSideIntersection, true);
                    var point_6_2_opp = parsedElement.BP.FenceSideOp.Intersect(faceTopSideIntersection, true);
                    var fenceFaceTopSideIntersectionLine = point_6_2.NewLine(point_6_2_opp);
                    // The angle is measured within the top-side plane, from the Left plane's
                    // normal to the direction of that trace.
                    machineOperation.Angle = parsedElement.BP.Left.Normal.GetAngleOnPlane(
                        fenceFaceTopSideIntersectionLine.Direction(),
                        parsedElement.BP.TopSide);
                    var DMS_TO_ANGLE_1 =
                        machineOperation.Angle.ConvertToDecimalDegreesFromApiWithRounding(parsedElement.E.Document);
                    // Converted to rounded decimal degrees, the angle must lie between 3 and 170.
                    // For example, 90 passes, while 2 or 175 make the method return null.
                    if (DMS_TO_ANGLE_1 < 3 || DMS_TO_ANGLE_1 > 170)
                    {
                        return null;
                    }

                    // The insertion point is the trace's end on the opposite fence side, the same
                    // point as point_6_2_opp above.
                    machineOperation.InsertionPoint =
                        parsedElement.BP.FenceSideOp.Intersect(faceTopSideIntersection, true);
                    machineOperation.DistanceFromStart1 =
                        CutParsingHelperUtils.DistanceFromStart(machineOperation.InsertionPoint, parsedElement.BP.StartPlaneForDistance);

                    // A plane through the trace's midpoint, normal to the trace, cuts the face
                    // along its slope through the beam height. That line is then trimmed to its
                    // points on the top side and the table side.
                    var planeAngle = fenceFaceTopSideIntersectionLine.MiddlePoint().NewPlane(fenceFaceTopSideIntersectionLine.Direction());
                    Curve lineIntersectCut = IntersectionUtils.PlanePlaneIntersection(cutFacePlane, planeAngle);
                    var point_6 = parsedElement.BP.TopSide.Intersect(lineIntersectCut, true);
                    var point_7 = parsedElement.BP.TableSide.Intersect(lineIntersectCut, true);
                    lineIntersectCut = point_6.NewLine(point_7);
                    // The face normal is flattened onto the top side and reversed, giving the
                    // reference direction for the bevel.
                    var normalInverted = VectorUtils.GetVectorOnPlane(normal, parsedElement.BP.TopSide).Negate();

                    machineOperation.Bevel = lineIntersectCut.Direction().GetAngleOnPlane(normalInverted, planeAngle);
                    // For Right cuts the two directions are swapped, so the bevel is measured in
                    // the opposite rotational sense.
                    if (cut.Position == CutPosition.Right)
                    {
                        machineOperation.Bevel = normalInverted.GetAngleOnPlane(lineIntersectCut.Direction(), planeAngle);
                    }

                    var dmsToAngle = machineOperation.Bevel.ConvertToDecimalDegreesFromApiWithRounding(parsedElement.E.Document);
                    // The depth is the perpendicular distance from the insertion point to the
                    // table-side plane, taken through its projection onto that plane.
                    machineOperation.CutDepth = machineOperation
                        .InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.TableSide, machineOperation.InsertionPoint));
                    machineOperation.ActualPosition = CutPosition.TopSide;
                }
                else
                {
                    // With no faces, a Left cut sits at the beam start, and any other position
                    // sits at the approximate length of LC_by_Solids.
                    if (cut.Position == CutPosition.Left)
                    {
                        machineOperation.DistanceFromStart1 = 0;
                    }
                    else
                    {
                        machineOperation.DistanceFromStart1 = parsedElement.LC_by_Solids.ApproximateLength;
                    }
                }
                machineOperation.Type = CutType.Cut;
                return new List<ICut> { machineOperation };
            }
        }
        catch (Exception e)
        {
            // Failures are written to the trace listeners, and the method falls through to an
            // empty list.
            System.Diagnostics.Trace.TraceError(e.ToString());
        }

        return [];
    }


    /// <summary>
    /// Follows the same steps as Calculate, but the angle comes from the bottom normal and the face
    /// normal measured on the PV.Front plane. The bevel and the insertion point are built against
    /// the back plane, and the cut side is corrected and written back to the CutInfo in the same
    /// way.
    /// </summary>
    public List<ICut> CalculateWithNegativeDistanceFromStart(IParsedElement parsedElement, CutInfo? cut)
    {
        try
        {
            if (cut is not null)
            {
                var machineOperation = new MachineOperation(cut);
                machineOperation.Angle = Math.PI / 2;
                machineOperation.Bevel = Math.PI / 2;
                if (!CollectionUtils.IsNullOrEmptyIList(cut.CutFaces))
                {
                    var normal = cut.CutFaces[0].N;
                    var faceCenter = cut.CutFaces[0].F.GetFaceCenter();
                    if (cut.Position == CutPosition.Left)
                    {
                        if (!(faceCenter + normal * 1000000).IsPointInFrontOfPlane((parsedElement.BP.Left)))
                        {
                            cut.Position = CutPosition.Right;
                        }
                    }
                    else
                    {
                        if (cut.Position == CutPosition.Right)
                        {
                            if (!(faceCenter + normal * 1000000).IsPointInFrontOfPlane((parsedElement.BP.Right)))
                            {
                                cut.Position = CutPosition.Left;
                            }
                        }
                    }

                    // RecalculateAngle post-processes the raw angle between the bottom normal and
                    // the face normal before the same check for 3 to 170 degrees.
                    machineOperation.Angle =
                        AngleUtils.RecalculateAngle(parsedElement.BP.Bottom.Normal.AngleOnPlaneTo(normal,
                            parsedElement.PV.Front));
                    var DMS_TO_ANGLE_1 =
                        machineOperation.Angle.ConvertToDecimalDegreesFromApiWithRounding(parsedElement.E.Document);
                    if (DMS_TO_ANGLE_1 < 3 || DMS_TO_ANGLE_1 > 170)
                    {
                        return null;
                    }

                    var cutFacePlane = PlaneUtils.NewPlane(cut.CutFaces[0].N, cut.CutFaces[0].F.GetNotTransformedOrigin());

                    var planeAngle = parsedElement.BP.Back;

                    var intersectionlineFromPlanes = IntersectionUtils.PlanePlaneIntersection(cutFacePlane, planeAngle);
                    if (intersectionlineFromPlanes is null)
                    {
                        return null;
                    }

                    // A plane normal to the back-plane trace, through the face centre, gives two
                    // directions: one along the cut face for the bevel and one along the back
                    // plane for the angle.
                    var planeLine = PlaneUtils.NewPlane(intersectionlineFromPlanes.Direction, faceCenter);
                    var dirBevel =
                        IntersectionUtils.PlanePlaneIntersection(planeLine, cutFacePlane).Direction.Normalize();
                    var dirAngle =
                        IntersectionUtils.PlanePlaneIntersection(planeLine, planeAngle).Direction.Normalize();
                    var pointAngleCenter = faceCenter + dirAngle * 1000000;

                    // The bevel direction is flipped to point toward the front side, so the bevel
                    // does not depend on which way the intersection returned its direction.
                    if (!(faceCenter + dirBevel * 1000000).IsPointInFrontOfPlaneByNormal(parsedElement.BP.Front))
                    {
                        dirBevel = dirBevel.Negate();
                    }

                    // Only Right cuts have their angle direction turned toward the side the Left
                    // normal points to; Left cuts keep the direction as returned.
                    if (cut.Position == CutPosition.Right && !pointAngleCenter.IsPointInFrontOfPlaneByNormal(parsedElement.BP.Left))
                    {
                        dirAngle = dirAngle.Negate();
                    }

                    machineOperation.Bevel = AngleUtils.RecalculateAngle(dirBevel.AngleOnPlaneTo(dirAngle, planeLine.Normal));
                    if (cut.Position == CutPosition.Left)
                    {
                        machineOperation.DistanceFromStart1 = parsedElement.L_by_Solids;
                    }

                    var horizontalPlane = parsedElement.BP.Top;
                    var lineIntersectCutAndLineHorizontalx =
                        IntersectionUtils.PlanePlaneIntersection(cutFacePlane, horizontalPlane);
                    if (lineIntersectCutAndLineHorizontalx is null)
                    {
                        return null;
                    }

                    // The insertion point is where the cut's traces on the back plane and on the
                    // top plane meet.
                    machineOperation.InsertionPoint = IntersectionUtils.GetLinesIntersectionPoint(intersectionlineFromPlanes, lineIntersectCutAndLineHorizontalx);

                    machineOperation.DistanceFromStart1 =
                        CutParsingHelperUtils.DistanceFromStart(machineOperation.InsertionPoint, parsedElement.BP.StartPlaneForDistance);
                    var dirMachine_2 = intersectionlineFromPlanes.Direction;
                    if (!(machineOperation.InsertionPoint + intersectionlineFromPlanes.Direction * 10)
                            .IsPointInFrontOfPlaneByNormal(horizontalPlane))
                    {
                        dirMachine_2 = dirMachine_2.Negate();
                    }

                    // The depth is the distance from the insertion point to the TopSide plane, and
                    // the width is its distance to the opposite fence side.
                    machineOperation.CutDepth =
                        machineOperation.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.TopSide, machineOperation.InsertionPoint));
                    machineOperation.CutWidth =
                        machineOperation.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.FenceSideOp, machineOperation.InsertionPoint));
                }
                else
                {
                    if (cut.Position == CutPosition.Left)
                    {
                        machineOperation.DistanceFromStart1 = 0;
                    }
                    else
                    {
                        machineOperation.DistanceFromStart1 = parsedElement.LC_by_Solids.ApproximateLength;
                    }
                }

                machineOperation.Type = CutType.Cut;
                return new List<ICut> { machineOperation };
            }
        }
        catch (Exception e)
        {
            System.Diagnostics.Trace.TraceError(e.ToString());
        }

        return [];
    }
}
