/*
 * Builds one machining operation for a clean cut, or a plain square end cut when the cut has no
 * faces. With faces, Angle is measured in the front view from the bottom normal to the first
 * face's normal. The cut can be rejected when that angle, in degrees, is too shallow or too steep.
 * Bevel is the angle between the cut plane and the table side, measured in a plane through the
 * face centre that is perpendicular to their intersection line. The insertion point is where that
 * intersection line meets the cut plane's line on the top side, and position, depth and width are
 * measured from it.
 */
using LanmeNo.Geometry.Extensions;
using System;
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Plane = Autodesk.Revit.DB.Plane;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;

public class CleanCutParserHundegger : ICutParser
{
    /// <summary>
    /// When true, cuts whose angle in degrees falls below 3 or above 170 are rejected. The
    /// parameterless constructor leaves it on.
    /// </summary>
    private bool _checkCutAngle = true;

    public CleanCutParserHundegger()
    {
    }

    public CleanCutParserHundegger(bool checkCutAngle)
    {
        _checkCutAngle = checkCutAngle;
    }

    /// <summary>
    /// Returns null when the angle is rejected or a plane intersection is missing, and an empty
    /// list when cut is null or an exception is thrown. Otherwise it returns a single operation.
    /// </summary>
    public List<ICut> Calculate(IParsedElement parsedElement, CutInfo cut)
    {
        try
        {
            if (cut != null)
            {
                MachineOperation machineCut = new MachineOperation(cut);
                // Both angles start at π/2, a square cut, and stay that way when the cut has no
                // faces.
                machineCut.Angle = Math.PI / 2;
                machineCut.Bevel = Math.PI / 2;
                if (!CollectionUtils.IsNullOrEmptyIList(cut.CutFaces))
                {
                    var cutNormal = cut.CutFaces[0].N;
                    var angleInDegrees = -1.0;
                    if (cut.Position == Enums.CutPosition.Left)
                    {
                        machineCut.Angle = AngleUtils.RecalculateAngle(parsedElement.BP.Bottom.Normal.AngleOnPlaneTo(cutNormal, parsedElement.PV.Front));
                        // Converts to degrees with rounding using the element's document, so the
                        // range test below works in degrees. For example, an angle of π/2 becomes
                        // 90 and passes, while 2 or 175 degrees returns null.
                        angleInDegrees = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(machineCut.Angle, parsedElement.E.Document, true, true);
                    }
                    else
                    {
                        machineCut.Angle = AngleUtils.RecalculateAngle(parsedElement.BP.Bottom.Normal.AngleOnPlaneTo(cutNormal, parsedElement.PV.Front));
                        angleInDegrees = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(machineCut.Angle, parsedElement.E.Document, true, true);
                    }

                    if (_checkCutAngle)
                    {
                        if (angleInDegrees < 3 || angleInDegrees > 170)
                        {
                            return null;
                        }
                    }

                    var cutPlane = cut.CutFaces[0].F.GetNotTransformedOrigin().NewPlane(cut.CutFaces[0].N);
                    var fencePlane = parsedElement.BP.TableSide;
                    var intLine = cutPlane.PlanePlaneIntersection(fencePlane);
                    if (intLine == null) return null;
                    var cutCenter = cut.CutFaces[0].F.GetFaceCenter();
                    // A plane through the face centre with its normal along the intersection line.
                    // Crossing it with the cut plane and with the table side gives two directions
                    // perpendicular to that line, and the angle between them is the bevel.
                    var intLineUpperFence = cutCenter.NewPlane(intLine.Direction);
                    var intLine1 = intLineUpperFence.PlanePlaneIntersection(cutPlane).Direction.Normalize();
                    var intLine2 = intLineUpperFence.PlanePlaneIntersection(fencePlane).Direction.Normalize();
                    // The centre is pushed a long way along each direction so the in-front tests
                    // depend on the direction, not on where the centre lies. intLine1 is always
                    // turned toward the front side; intLine2 is turned toward the left side only
                    // for right cuts.
                    var intLine2Point = cutCenter + intLine2 * 1000000;
                    var intLine1Point = cutCenter + intLine1 * 1000000;
                    if (!intLine1Point.IsPointInFrontOfPlaneByNormal(parsedElement.BP.Front, false))
                    {
                        intLine1 = intLine1.Negate();
                    }

                    if (cut.Position == Enums.CutPosition.Right)
                    {
                        if (!intLine2Point.IsPointInFrontOfPlaneByNormal(parsedElement.BP.Left, false))
                        {
                            intLine2 = intLine2.Negate();
                        }
                    }

                    machineCut.Bevel = AngleUtils.RecalculateAngle(intLine1.AngleOnPlaneTo(intLine2, intLineUpperFence.Normal));
                    if (cut.Position == Enums.CutPosition.Left)
                    {
                        machineCut.DistanceFromStart1 = parsedElement.L_by_Solids;
                    }

                    var intLineTop = parsedElement.BP.Top;
                    var intLine0 = cutPlane.PlanePlaneIntersection(intLineTop);
                    if (intLine0 == null) return null;
                    // Both lines lie in the cut plane, so they meet where the cut crosses the
                    // table and top sides. The start distance is then measured from that point for
                    // every position, replacing the value set just above for left cuts.
                    machineCut.InsertionPoint = intLine.GetLinesIntersectionPoint(intLine0);
                    machineCut.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(machineCut.InsertionPoint, parsedElement.BP.StartPlaneForDistance);
                    // Depth is measured to the front side and width to the bottom side.
                    machineCut.CutDepth = machineCut.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.Front, machineCut.InsertionPoint));
                    machineCut.CutWidth = machineCut.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.Bottom, machineCut.InsertionPoint));
                    machineCut.Type = Enums.CutType.Cut;
                    return new List<ICut> { machineCut };
                }
                else
                {
                    if (cut.Position == Enums.CutPosition.Left)
                    {
                        // Without faces, a left cut sits at the start and any other position sits
                        // at the beam's approximate length.
                        machineCut.DistanceFromStart1 = 0;
                    }
                    else
                    {
                        machineCut.DistanceFromStart1 = parsedElement.LC_by_Solids.ApproximateLength;
                    }

                    machineCut.Type = Enums.CutType.Cut;
                    return new List<ICut> { machineCut };
                }
            }
        }
        catch (Exception)
        {
        }

        return new List<ICut>();
    }
}
