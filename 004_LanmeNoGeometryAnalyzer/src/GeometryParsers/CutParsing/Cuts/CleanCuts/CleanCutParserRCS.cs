/*
 * Builds one machining operation for a clean cut, or a plain square end cut when the cut has no
 * faces. When faces exist, the back side is the reference plane the cut is crossed with. Angle is
 * measured about the top normal, from the right side's normal to the vector across the fence sides
 * along the cut's line on the back side. Bevel comes from two directions perpendicular to that
 * line, one in the cut plane and one in the back side, measured in a plane through the face centre
 * with an argument order set by the cut's side. The insertion point lies where the cut plane meets
 * the back and top sides, and the start distance, depth and width are measured from it.
 */
using LanmeNo.Geometry.Extensions;
using System;
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Plane = Autodesk.Revit.DB.Plane;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;

public class CleanCutParserRCS : ICutParser
{
    /// <summary>
    /// Returns null when the cut plane misses the back or top side, and an empty list when cut is
    /// null or an exception is thrown. Otherwise it returns one operation.
    /// </summary>
    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            if (cut != null)
            {
                MachineOperation machineCut = new MachineOperation(cut);
                machineCut.Angle = Math.PI / 2;
                machineCut.Bevel = Math.PI / 2;
                if (!CollectionUtils.IsNullOrEmptyIList(cut.CutFaces))
                {
                    var cutPlane = cut.CutFaces[0].F.GetNotTransformedOrigin().NewPlane(cut.CutFaces[0].N);
                    var fencePlane = beamM.BP.Back;
                    var intLine = cutPlane.PlanePlaneIntersection(fencePlane);
                    if (intLine == null) return null;
                    // The back-side line is cut by both fence sides. The vector from the opposite
                    // fence side to the fence side gives the direction whose angle to the right
                    // side's normal becomes the cut angle.
                    var intLineUpperPoint2 = LanmeNo.Geometry.IntersectionUtils.CurvePlaneIntersection(intLine, beamM.BP.FenceSideOp, true);
                    var intLineUpperPoint = LanmeNo.Geometry.IntersectionUtils.CurvePlaneIntersection(intLine, beamM.BP.FenceSide, true);
                    var intLineUpperFence = VectorUtils.GetVector(intLineUpperPoint2, intLineUpperPoint);
                    machineCut.Angle = AngleUtils.GetAngleOnPlane(beamM.BP.Right.Normal, intLineUpperFence, beamM.BP.TopSide.Normal, false, false, false);
                    var cutCenter = cut.CutFaces[0].F.GetFaceCenter();
                    var intLineUpperPlane = cutCenter.NewPlane(intLine.Direction);
                    var intLine1 = intLineUpperPlane.PlanePlaneIntersection(cutPlane).Direction.Normalize();
                    var intLine2 = intLineUpperPlane.PlanePlaneIntersection(fencePlane).Direction.Normalize();
                    // Far points along each direction make the in-front tests depend on direction
                    // only. Across the two checks below, intLine1 is turned toward the front side
                    // for every position, while intLine2 is turned toward the left side only for
                    // right cuts. intLine1Point is computed before any flip, so both checks test
                    // the original direction.
                    var intLine2Point = cutCenter + intLine2 * 1000000;
                    var intLine1Point = cutCenter + intLine1 * 1000000;
                    if (cut.Position != Enums.CutPosition.Right && !intLine1Point.IsPointInFrontOfPlaneByNormal(beamM.BP.Front, false))
                    {
                        intLine1 = intLine1.Negate();
                    }

                    if (cut.Position == Enums.CutPosition.Right)
                    {
                        if (!intLine1Point.IsPointInFrontOfPlaneByNormal(beamM.BP.Front, false))
                        {
                            intLine1 = intLine1.Negate();
                        }

                        if (!intLine2Point.IsPointInFrontOfPlaneByNormal(beamM.BP.Left, false))
                        {
                            intLine2 = intLine2.Negate();
                        }
                    }

                    // Non-left cuts swap the argument order, measuring the bevel the other way
                    // round so that left and right cuts mirror each other.
                    if (cut.Position == Enums.CutPosition.Left)
                    {
                        machineCut.Bevel = AngleUtils.RecalculateAngle(intLine1.AngleOnPlaneTo(intLine2, intLineUpperPlane.Normal));
                    }
                    else
                    {
                        machineCut.Bevel = AngleUtils.RecalculateAngle(intLine2.AngleOnPlaneTo(intLine1, intLineUpperPlane.Normal));
                    }

                    if (cut.Position == Enums.CutPosition.Left)
                    {
                        machineCut.DistanceFromStart1 = beamM.L_by_Solids;
                    }

                    var intLineTop = beamM.BP.Top;
                    var intLine0 = cutPlane.PlanePlaneIntersection(intLineTop);
                    if (intLine0 == null) return null;
                    // The back-side line and the top-side line both lie in the cut plane, so their
                    // crossing is where the cut plane meets both the back and top sides. The start
                    // distance is always taken from this point, replacing the left-cut value set
                    // above.
                    machineCut.InsertionPoint = intLine.GetLinesIntersectionPoint(intLine0);
                    machineCut.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(machineCut.InsertionPoint, beamM.BP.StartPlaneForDistance);
                    // Depth is the distance to the front side and width is the distance to the
                    // bottom side.
                    machineCut.CutDepth = machineCut.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(beamM.BP.Front, machineCut.InsertionPoint));
                    machineCut.CutWidth = machineCut.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(beamM.BP.Bottom, machineCut.InsertionPoint));
                    machineCut.Type = Enums.CutType.Cut;
                    return new List<ICut> { machineCut };
                }
                else
                {
                    // Without faces the cut stays square: a left cut sits at the start, and any
                    // other position sits at the beam's approximate length.
                    if (cut.Position == Enums.CutPosition.Left)
                    {
                        machineCut.DistanceFromStart1 = 0;
                    }
                    else
                    {
                        machineCut.DistanceFromStart1 = beamM.LC_by_Solids.ApproximateLength;
                    }

                    machineCut.Type = Enums.CutType.Cut;
                    return new List<ICut> { machineCut };
                }
            }
        }
        catch
        {
        }

        return new List<ICut>();
    }
}
