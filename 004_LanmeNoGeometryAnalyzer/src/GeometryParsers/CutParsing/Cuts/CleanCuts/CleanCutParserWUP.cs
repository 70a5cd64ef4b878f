/*
 * Converts a clean end cut into one MachineOperation that also carries measurements for the
 * opposite side. These are insertion points on the near and opposite fence sides, each with a
 * top-side counterpart, the distance from the beam start for both, depths against the front and
 * back planes, widths against the bottom, and the angle of the cut direction to the right side.
 * The first face's plane, with its normal reversed for Left cuts, is intersected with the table
 * side, top side, top and opposite fence side, and the result is null if any of these lines is
 * missing. Cuts without faces keep 90-degree angles and get only a distance from start, and
 * exceptions are swallowed into an empty list.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;

public class CleanCutParserWUP : ICutParser
{
    public List<ICut> Calculate(IParsedElement beamM, CutInfo? cut)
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
                    // Left cuts use the reversed face normal, both for the angle and for the cut
                    // plane built below.
                    if (cut.Position == CutPosition.Left)
                    {
                        normal = normal.Negate();
                    }

                    // The angle is the bottom normal's angle to the face normal on the PV.Front
                    // plane, post-processed by RecalculateAngle. Unlike in CleanCutParserSpida, no
                    // range check for 3 to 170 degrees follows.
                    machineOperation.Angle = AngleUtils.RecalculateAngle(beamM.BP.Bottom.Normal.AngleOnPlaneTo(normal, beamM.PV.Front));

                    var cutFacePlane = PlaneUtils.NewPlane(normal, cut.CutFaces[0].F.GetNotTransformedOrigin());

                    var tablePlane = beamM.BP.TableSide;
                    var intersectionlineFromPlanes1 = IntersectionUtils.PlanePlaneIntersection(cutFacePlane, tablePlane);
                    if (intersectionlineFromPlanes1 is null)
                    {
                        return null;
                    }

                    var horizontanPlane = beamM.BP.TopSide;
                    var intersectionlineFromPlanesx = IntersectionUtils.PlanePlaneIntersection(cutFacePlane, horizontanPlane);
                    if (intersectionlineFromPlanesx is null)
                    {
                        return null;
                    }

                    var faceCenter = cut.CutFaces[0].F.GetFaceCenter();

                    // A plane normal to the table-side trace, through the face centre, yields the
                    // bevel direction along the face and the angle direction along the table side.
                    var sidePlaneForBevel90 = PlaneUtils.NewPlane(intersectionlineFromPlanes1.Direction, faceCenter);
                    var dirBevel =
                        IntersectionUtils.PlanePlaneIntersection(sidePlaneForBevel90, cutFacePlane).Direction.Normalize();
                    var dirAngle =
                        IntersectionUtils.PlanePlaneIntersection(sidePlaneForBevel90, tablePlane).Direction.Normalize();
                    var p213 = faceCenter + dirAngle * 1000000;

                    var frontPlane = beamM.BP.Front;
                    // The bevel direction is turned to point toward the front plane before the
                    // bevel is measured about the side plane's normal.
                    if (!(faceCenter + dirBevel * 1000000).IsPointInFrontOfPlaneByNormal(frontPlane))
                    {
                        dirBevel = dirBevel.Negate();
                    }

                    machineOperation.Bevel = AngleUtils.RecalculateAngle(dirBevel.AngleOnPlaneTo(dirAngle, sidePlaneForBevel90.Normal));

                    if (cut.Position == CutPosition.Left)
                    {
                        machineOperation.DistanceFromStart1 = beamM.L_by_Solids;
                    }

                    var topPlane = beamM.BP.Top;
                    var lineIntersectCutAndHorizontalx =
                        IntersectionUtils.PlanePlaneIntersection(cutFacePlane, topPlane);

                    if (lineIntersectCutAndHorizontalx is null)
                    {
                        return null;
                    }

                    var customDistancePlane = beamM.BP.FenceSideOp;
                    var intersectionlineFromPlanesCustomDistance =
                        IntersectionUtils.PlanePlaneIntersection(cutFacePlane, customDistancePlane);
                    if (intersectionlineFromPlanesCustomDistance is null)
                    {
                        return null;
                    }


                    // The insertion point is where the table-side trace meets the top trace. Its
                    // top-side counterpart, which sets DistanceFromStart1, is where the top-side
                    // trace meets the top trace.
                    machineOperation.InsertionPoint = IntersectionUtils.GetLinesIntersectionPoint(intersectionlineFromPlanes1, lineIntersectCutAndHorizontalx);
                    machineOperation.InsertionPointTopSide =
                        IntersectionUtils.GetLinesIntersectionPoint(intersectionlineFromPlanesx, lineIntersectCutAndHorizontalx)!;

                    machineOperation.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(machineOperation.InsertionPointTopSide, beamM.BP.StartPlaneForDistance);

                    // The same construction against the opposite fence side gives the far-side
                    // points and their distance from the start.
                    machineOperation.InsertionPointOnOpositeSide =
                        IntersectionUtils.GetLinesIntersectionPoint(intersectionlineFromPlanes1,
                            intersectionlineFromPlanesCustomDistance);

                    machineOperation.InsertionPointOnOpositeSideTopSide =
                        IntersectionUtils.GetLinesIntersectionPoint(intersectionlineFromPlanesx,
                            intersectionlineFromPlanesCustomDistance)!;

                    machineOperation.DistanceFromStartOnOposideSide = CutParsingHelperUtils.DistanceFromStart(machineOperation.InsertionPointOnOpositeSideTopSide, beamM.BP.StartPlaneForDistance);
                    // The table-side trace is oriented so that a 10-unit step from the insertion
                    // point lies in front of the top plane. Its angle to the Right normal is then
                    // measured about the table-side normal.
                    var dirMachine_2 = intersectionlineFromPlanes1.Direction;
                    if (!(machineOperation.InsertionPoint + intersectionlineFromPlanes1.Direction * 10)
                            .IsPointInFrontOfPlaneByNormal(topPlane))
                    {
                        dirMachine_2 = dirMachine_2.Negate();
                    }

                    machineOperation.CutAngleInRespectToRightSide =
                        dirMachine_2.AngleOnPlaneTo(beamM.BP.Right.Normal, tablePlane.Normal);

                    // The depths are perpendicular distances: to the front plane for the near
                    // point and to the back plane for the far point.
                    machineOperation.CutDepth =
                        machineOperation.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(beamM.BP.Front, machineOperation.InsertionPoint));
                    machineOperation.DepthByOppositeSide =
                        machineOperation.InsertionPointOnOpositeSide.DistanceTo(
                            ProjectionUtils.PointProjectionOnPlane(beamM.BP.Back, machineOperation.InsertionPointOnOpositeSide));

                    // width

                    machineOperation.CutWidth =
                        machineOperation.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(beamM.BP.Bottom, machineOperation.InsertionPoint));
                    // Both widths are distances from their insertion points down to the bottom
                    // plane.
                    machineOperation.CutWidthByOppositeSide =
                        machineOperation.InsertionPointOnOpositeSide.DistanceTo(
                            ProjectionUtils.PointProjectionOnPlane(beamM.BP.Bottom, machineOperation.InsertionPointOnOpositeSide));
                }
                else
                {
                    // Without faces, a Left cut gets distance 0 and any other position gets the
                    // approximate length.
                    if (cut.Position == CutPosition.Left)
                    {
                        machineOperation.DistanceFromStart1 = 0;
                    }
                    else
                    {
                        machineOperation.DistanceFromStart1 = beamM.LC_by_Solids.ApproximateLength;
                    }
                }

                machineOperation.Type = CutType.Cut;
                return new List<ICut> { machineOperation };
            }
        }
        catch
        {
        }

        return [];
    }

    /// <summary>
    /// method calculates insertion by three planes. because it should be exact
    /// </summary>
    private XYZ? CalculateInserionBy3Planes(Plane facePlane, Plane fencePlane, Plane sidePlane90toFencePlane)
    {
        // Returns null when either plane pair produces no line or when any step throws; otherwise
        // it returns the meeting point of the two lines.
        XYZ? result = null;

        try
        {
            var machineLine = IntersectionUtils.PlanePlaneIntersection(facePlane, sidePlane90toFencePlane);
            if (machineLine is not null)
            {
                var machineLine2 = IntersectionUtils.PlanePlaneIntersection(facePlane, fencePlane);
                if (machineLine2 is not null)
                {
                    result = IntersectionUtils.GetLinesIntersectionPoint(machineLine, machineLine2);
                }
            }
        }
        catch (Exception e)
        {
        }

        return result;
    }
}
