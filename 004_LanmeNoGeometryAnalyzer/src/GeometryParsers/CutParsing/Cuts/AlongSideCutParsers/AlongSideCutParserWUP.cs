/*
 * Turns a cut face lying along one long side of a beam (fence, fence-opposite, table or top) into
 * a single MachineOperation. It finds the bounding plane at the cut position, its opposite plane
 * and the two flanking side planes, then intersects the cut face plane with the main plane and
 * both side planes. The cut is accepted only when all three intersection lines run along the
 * beam's Right normal. From the face edge points it then works out which side the face slopes
 * toward, the tilt angle, the depth, the insertion point, the cross measures, the order and the
 * distance from the end. Any unmet precondition or any exception yields an empty list.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.ElementUtils.Extensions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.Enums;
namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers
{
    public class AlongSideCutParserWUP : ICutParser
    {
        /// <summary>
        /// Returns either one operation or an empty list, never null.
        /// </summary>
        public List<ICut> Calculate(GeometryParsers.BeamParsers.Interfaces.IParsedElement beamM, Models.CutInfo cut)
        {
            try
            {
                if (cut != null && cut.MainFace != null)
                {
                    if (cut.Position == CutPosition.FenceOpSide || cut.Position == CutPosition.FenceSide|| cut.Position == CutPosition.TableSide || cut.Position == CutPosition.TopSide)
                    {
                        Plane mainFacePlane = beamM.BP.GetBoundingPlaneByPosition(cut.Position);
                        if (mainFacePlane != null)
                        {
                            // The opposite plane is found by the negated normal and is needed
                            // later for CrossMeas1.
                            Plane mainFaceOpPlane = beamM.BP.FindPlaneByNormal(mainFacePlane.Normal.Negate(), false);
                            if (mainFaceOpPlane != null)
                            {
                                // Both flanking side planes are required; if either is missing,
                                // nothing is produced.
                                AlongSideCutParser.GetSidePlanes(beamM, cut, mainFacePlane, out Plane sideTable, out Plane sideFence);

                                if (sideTable != null && sideFence != null)
                                {
                                    Document doc = beamM.E.Document;
                                    // The Right plane normal is taken as the beam's axis
                                    // direction; intersection lines parallel to it mean the cut
                                    // face runs lengthwise.
                                    XYZ direction = beamM.BP.Right.Normal;
                                    Plane cutFacePlane = cut.MainFace.PlaneByCenter;
                                    Line L_mainToMainOp = IntersectionUtils.PlanePlaneIntersection(mainFacePlane, cutFacePlane);
                                    Line L_TableToFace = IntersectionUtils.PlanePlaneIntersection(sideTable, cutFacePlane);
                                    Line L_FenceToFace = IntersectionUtils.PlanePlaneIntersection(sideFence, cutFacePlane);
                                    // A null line from parallel planes, or a line not along the
                                    // axis in either direction, rejects the cut.
                                    if (L_TableToFace != null && L_TableToFace.Direction.IsVectorsEqualAnySide(direction)
                                        && L_FenceToFace != null && L_FenceToFace.Direction.IsVectorsEqualAnySide(direction)
                                            && L_mainToMainOp != null && L_mainToMainOp.Direction.IsVectorsEqualAnySide(direction))
                                    {
                                        // The clean-face flag reverses the normal used for the
                                        // side test, the direction of x_dir, the angle sign, the
                                        // insertion point choice and the order.
                                        bool isCleanCutFace = Models.CutInfo.IsCleanCutFace(cut.MainFace, beamM.BP, beamM.Faces);
                                        // The side is decided by the turning sense from the
                                        // (possibly negated) cut normal to the main face normal,
                                        // judged against the Left normal.
                                        bool isFenceSide =  (isCleanCutFace ? cutFacePlane.Normal : cutFacePlane.Normal.Negate()).isOnTheLeftByCrossProduct(mainFacePlane.Normal, beamM.BP.Left.Normal);
                                        XYZ ySideSketchPlaneNormal = isFenceSide ? sideTable.Normal : sideFence.Normal;
                                        // The edge points are sorted along the chosen side plane's
                                        // normal, and the first one becomes the reference point
                                        // used for the projections below. A face with no edge
                                        // points makes it null and ends in the catch.
                                        List<XYZ> facePoints = cut.MainFace.F.GetPointsOfFaceEadges();
                                        facePoints = facePoints.SortPointsInDirection(ySideSketchPlaneNormal);
                                        XYZ dirToProjectXSideBySkecthPlane = facePoints.FirstOrDefault();
                                        // x_dir runs from the perpendicular foot on the side
                                        // intersection line to the reference point, so it lies in
                                        // the cut plane, across the beam axis.
                                        XYZ x_dir = (isFenceSide ? L_TableToFace : L_FenceToFace).GetPointProjectedWith90Deg(dirToProjectXSideBySkecthPlane).GetVector(dirToProjectXSideBySkecthPlane);
                                        if (!isCleanCutFace)
                                        {
                                            x_dir = x_dir.Negate();
                                        }

                                        // All angles are measured about the Left normal; the
                                        // operand order changes by case so that every case is
                                        // measured in the same rotational sense.
                                        double angleOfSideCutFromMainCut = 0;
                                        if (isFenceSide)
                                        {
                                            if (isCleanCutFace)
                                            {

                                                angleOfSideCutFromMainCut = x_dir.AngleOnPlaneTo(mainFacePlane.Normal, beamM.BP.Left.Normal);
                                            }
                                            else
                                            {
                                                angleOfSideCutFromMainCut = mainFacePlane.Normal.AngleOnPlaneTo(x_dir, beamM.BP.Left.Normal);
                                            }
                                        }
                                        else
                                        {
                                            if (isCleanCutFace)
                                            {

                                                angleOfSideCutFromMainCut = mainFacePlane.Normal.AngleOnPlaneTo(x_dir, beamM.BP.Left.Normal);
                                            }
                                            else
                                            {
                                                angleOfSideCutFromMainCut = x_dir.AngleOnPlaneTo(mainFacePlane.Normal, beamM.BP.Left.Normal);
                                            }
                                        }
                                        // Converts to the angle from the main face plane; for
                                        // example, π/3 becomes π/2 − π/3 = π/6. It is then negated
                                        // for a face that is not clean.
                                        angleOfSideCutFromMainCut = Math.PI / 2 - angleOfSideCutFromMainCut;
                                        if (!isCleanCutFace)
                                        {
                                            angleOfSideCutFromMainCut = angleOfSideCutFromMainCut * -1;
                                        }
                                        // After re-sorting along the main face normal, First and
                                        // Last are the two extreme edge points in that direction.
                                        facePoints = facePoints.SortPointsInDirection(mainFacePlane.Normal);
                                        XYZ startPointOfMainface = beamM.BP.Left.PointProjectionOnPlane(facePoints.First());
                                        var machineOperation = new MachineOperation(cut);
                                        machineOperation.CutFaceSide = isFenceSide ? PositionSide.Table : PositionSide.Fence;
                                        // The depth is the distance from the extreme point,
                                        // projected onto the Left plane, to the main face plane.
                                        machineOperation.DepthV = startPointOfMainface.DistanceTo(mainFacePlane.
                                            PointProjectionOnPlane(startPointOfMainface));
                                        if (isCleanCutFace)
                                        {
                                            // For a clean face the insertion point is the
                                            // reference point projected onto the Left plane, and
                                            // the cross measures are taken from the reference
                                            // point itself.
                                            machineOperation.InsertionPoint = beamM.BP.Left.PointProjectionOnPlane(dirToProjectXSideBySkecthPlane);
                                            machineOperation.CrossMeas1 = dirToProjectXSideBySkecthPlane.DistanceTo(mainFaceOpPlane.PointProjectionOnPlane(dirToProjectXSideBySkecthPlane));
                                            machineOperation.CrossMeas2 = dirToProjectXSideBySkecthPlane.DistanceTo(sideFence.PointProjectionOnPlane(dirToProjectXSideBySkecthPlane));
                                        }
                                        else
                                        {
                                            // Otherwise the insertion point comes from the last
                                            // point along the main face normal, and the cross
                                            // measures are taken from the insertion point.
                                            machineOperation.InsertionPoint = beamM.BP.Left.PointProjectionOnPlane(facePoints.Last());
                                            machineOperation.CrossMeas1 = machineOperation.InsertionPoint.DistanceTo(mainFaceOpPlane.PointProjectionOnPlane(machineOperation.InsertionPoint));
                                            machineOperation.CrossMeas2 = machineOperation.InsertionPoint.DistanceTo(sideFence.PointProjectionOnPlane(machineOperation.InsertionPoint));

                                        }
                                        // The Angle is the computed angle when the face is on the
                                        // fence side, and π minus it otherwise; for example, π/6
                                        // becomes 5π/6.
                                        if (isCleanCutFace)
                                        {
                                            machineOperation.Angle = isFenceSide ? angleOfSideCutFromMainCut : Math.PI - angleOfSideCutFromMainCut;
                                        }
                                        else
                                        {
                                            machineOperation.Angle = isFenceSide ? angleOfSideCutFromMainCut : Math.PI - angleOfSideCutFromMainCut;
                                        }
                                        // A clean face gives order 1 on the fence side and 2 on
                                        // the table side; a face that is not clean reverses this.
                                        if (isCleanCutFace)
                                        {
                                            machineOperation.Order = isFenceSide ? 1 : 2;
                                        }
                                        else
                                        {
                                            machineOperation.Order = isFenceSide ? 2 : 1;
                                        }
                                        // The distance is measured from the insertion point to the
                                        // reference point projected onto the Right plane.
                                        machineOperation.DistanceFromEnd1 = machineOperation.InsertionPoint.DistanceTo(beamM.BP.Right.PointProjectionOnPlane(dirToProjectXSideBySkecthPlane));
                                        return new List<ICut>() { machineOperation };
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // Reached both after any failed precondition and after any exception, since the catch
            // block swallows every error.
            return new List<ICut>();
        }
    }
}
