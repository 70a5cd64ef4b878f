/*
 * Turns a dovetail rectangle mortise detail family instance into three rectangular hole cuts on a
 * parsed beam. Calculate reads the instance's CNC parameters and detail directions. It finds the
 * beam side nearest the point at cut depth, and a side plane that the length direction most nearly
 * faces. From these it places a central hole plus two holes built on lines that reach toward the
 * left and right flanking planes. IsDovtailRectangleMortiseElement is the shared filter: Calculate
 * uses it to accept the cutting element, and FindDovtailRectangleMortises uses it to collect
 * matching instances from an element list, keeping one per location point.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;

/// <summary>
/// Калькулятор врезки ласточкин хвост, цилиндров в гнездо
/// </summary>
public class DovtailRectangleMortiseByDetailCutParser : ICutParser
{
    /// <summary>
    /// Returns either all three cuts or an empty list. Every failed check falls through to an empty
    /// result, and any exception thrown while computing is caught and also ends with an empty list,
    /// dropping cuts already added.
    /// </summary>
    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        List<ICut> reults = [];
        try
        {
            // The cutting element must be a family instance whose detail command name matches. A
            // non-family element becomes null through the cast and is rejected by the filter.
            if (cut != null && cut.CuttingElement != null && IsDovtailRectangleMortiseElement(cut.CuttingElement as FamilyInstance))
            {
                FamilyInstance famCutEl = cut.CuttingElement as FamilyInstance;
                if (beamM != null && famCutEl != null)
                {
                    // All five parameters must be non-zero below, so any parameter read as zero
                    // stops the calculation with no cuts.
                    double cncOffset = famCutEl.GetParameter_InstanceOrType("CNC Offset").GetParameterValueAsDoubleNotNullable();
                    double cutDepth = famCutEl.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable();
                    double cutWidth = famCutEl.GetParameter_InstanceOrType("CNC Width").GetParameterValueAsDoubleNotNullable();
                    double cutLength = famCutEl.GetParameter_InstanceOrType("CNC Length").GetParameterValueAsDoubleNotNullable();
                    double cutConeRatio = famCutEl.GetParameter_InstanceOrType("CNC Cone").GetParameterValueAsDoubleNotNullable();

                    if (!cutDepth.IsDoublesEqual(0)
                        && !cutWidth.IsDoublesEqual(0)
                        && !cutLength.IsDoublesEqual(0)
                        && !cncOffset.IsDoublesEqual(0)
                        && !cutConeRatio.IsDoublesEqual(0))
                    {
                        // Height is the width widened by the offset; for example, width 40 and
                        // offset 10 give 50. It sets how far p3a and p5a lie from the side-plane
                        // intersection, while p1a and p4a use half the width.
                        double heigth = cutWidth + cncOffset;

                        // Without a location point from the connector, no cuts are made.
                        XYZ? insertionPoint = famCutEl.GetLocationPointByConnector();
                        if (insertionPoint != null)
                        {
                            XYZ? dir_l = famCutEl.GetDetailLengthDirection();
                            XYZ? dir_w = famCutEl.GetDetailWidthDirection();
                            XYZ? normal = famCutEl.GetDetailNormalByPriority();

                            // точка перепада
                            XYZ discantPoint = insertionPoint + (normal * cutDepth);

                            // The beam side is chosen from the point at full cut depth along the
                            // detail normal, not from the insertion point itself.
                            var cutPossitionPlane = beamM.BP.FindNearestPlaneToPoint(discantPoint);

                            if (cutPossitionPlane != null)
                            {
                                // выбираем на какую сторону совершаем врезку
                                CutPosition possition = beamM.BP.FindPositionByNormal(cutPossitionPlane.Normal);

                                // создаём две врезки под углом соответвующий параметру врезки детали

                                CutPosition yAcutPosition = CutPosition.None;
                                // This is the plane the detail's length direction points at most
                                // directly. It must be a real side and must differ from the cut
                                // side, otherwise no cuts are made.
                                Plane? yA = beamM.BP.FindPlaneBySmallestAngleToDirInRegardsOfRightPlane(dir_l, out yAcutPosition);

                                if (yAcutPosition != CutPosition.None && yAcutPosition != possition
                                    && yA != null
                                )
                                {
                                    Plane? leftCPlane = null;
                                    Plane? rightCPlane = null;
                                    // Side planes flanking the cut side. Both are needed because
                                    // yA must coincide with one of them, and the right one is the
                                    // reference for DistanceFromReferenceSide.
                                    beamM.BP.FindLeftRightSidePlanesForCutPossition(cutPossitionPlane, ref leftCPlane,
                                        ref rightCPlane);

                                    if (leftCPlane != null && rightCPlane != null)
                                    {
                                        // Normals are compared with a 0.0001 tolerance, so yA must
                                        // be the left or right flanking plane itself, not merely
                                        // close in angle.
                                        if (yA.Normal.IsTwoPointsEqualByDoubleComparison(leftCPlane.Normal, 0.0001)
                                            || yA.Normal.IsTwoPointsEqualByDoubleComparison(
                                                rightCPlane.Normal, 0.0001))
                                        {
                                            // проверка кто правее а кто левее
                                            var trueIfRightNotFalseIfLeft = VectorExtentions.IsOnLeft(beamM.BP.Left.Normal, yA.Normal, cutPossitionPlane);
                                            // Where the unbound line through the insertion point
                                            // along the length direction meets plane yA. The
                                            // construction points below are measured from here.
                                            var intersectionCurveA = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(insertionPoint, dir_l), yA);
                                            // Half the length back from that intersection along
                                            // the length direction; for example, length 100 puts
                                            // it 50 back. It serves as the depth point of all
                                            // three cuts.
                                            XYZ? insertionPointA = intersectionCurveA + (dir_l.Negate() * cutLength / 2);

                                            // The left/right test above decides which beam side
                                            // gets line A and which gets the opposite line C, so
                                            // the two side holes swap when the orientation flips.
                                            Plane? itteratePlane = trueIfRightNotFalseIfLeft ? beamM.BP.Left : beamM.BP.Right;
                                            Plane? oppsitePlan = trueIfRightNotFalseIfLeft ? beamM.BP.Right : beamM.BP.Left;


                                            // Combined with the half-length step above, p0a lies a
                                            // full length back from the intersection; p0b is the
                                            // same point.
                                            XYZ? p0a = insertionPointA + (dir_l.Negate() * cutLength / 2);
                                            XYZ? p1a = p0a + (itteratePlane.Normal * cutWidth / 2);
                                            XYZ? p3a = intersectionCurveA + (itteratePlane.Normal * heigth / 2);

                                            XYZ? p0b = insertionPointA + (dir_l.Negate() * cutLength / 2);
                                            XYZ? p4a = p0b + (oppsitePlan.Normal * cutWidth / 2);
                                            XYZ? p5a = intersectionCurveA + (oppsitePlan.Normal * heigth / 2);

                                            // Each line runs from the half-width point beside p0a
                                            // to the half-height point beside the intersection.
                                            // Because height exceeds width by the offset, each
                                            // line slants outward toward its side.
                                            Curve lcurveA = p1a.NewLine(p3a);
                                            Curve lcurveC = p4a.NewLine(p5a);

                                            XYZ dirlcurveA = lcurveA.Direction();
                                            XYZ dirlcurveC = lcurveC.Direction();

                                            // преоброзование будет делать поворот на 90
                                            Transform trans90_l = Transform.CreateRotation(cutPossitionPlane.Normal, Math.PI / 2);

                                            // преоброзование будет делать поворот на -90
                                            Transform trans90_r = Transform.CreateRotation(cutPossitionPlane.Normal, -Math.PI / 2);




                                            // Rotating by +90 and -90 degrees about the cut side
                                            // normal turns each slanted line's direction
                                            // perpendicular to it, in opposite senses for A and C.
                                            var new_dir_A = trans90_l.OfVector(dirlcurveA);
                                            var new_dir_C = trans90_r.OfVector(dirlcurveC);

                                            // Each side hole sits half a width from the middle of
                                            // its line along the rotated direction.
                                            XYZ? a_pointA = CurveUtils.GetMiddlePointOfCurve(lcurveA) + (new_dir_A * cutWidth / 2);
                                            XYZ? a_pointB = CurveUtils.GetMiddlePointOfCurve(lcurveC) + (new_dir_C * cutWidth / 2);


                                            // поставить первую врезку
                                            RectHoleCut rh1 = new RectHoleCut(cut)
                                            {
                                                Type = CutType.RectangularHole, Position = possition, Angle = dir_l.GetAngleOnPlane(yA.Normal, cutPossitionPlane.Normal),
                                                CutDepth = cutDepth, CutLenght = cutLength, CutWidth = cutWidth, CutPositionPlane = cutPossitionPlane,
                                                DepthPoint = insertionPointA, InsertionPoint = discantPoint
                                            };

                                            // For every cut, distances are measured from the beam
                                            // start plane and from the right flanking plane.
                                            rh1.DistanceFromStart1 = discantPoint.DistanceTo(beamM.BP.StartPlaneForDistance);
                                            rh1.DistanceFromReferenceSide = discantPoint.DistanceTo(rightCPlane);

                                                // The central hole keeps the detail length direction
                                                // as its angle. The two side holes below take the
                                                // directions of lines A and C, all measured against
                                                // yA on the cut side plane.
                                                reults.Add(rh1);

                                                // поставить вторую врезку
                                                RectHoleCut rh2 = new RectHoleCut(cut)
                                                {
                                                    Type = CutType.RectangularHole, Position = possition,
                                                    Angle = dirlcurveA.GetAngleOnPlane(yA.Normal, cutPossitionPlane.Normal),
                                                    CutDepth = cutDepth, CutLenght = cutLength, CutWidth = cutWidth,
                                                    CutPositionPlane = cutPossitionPlane,
                                                    DepthPoint = insertionPointA, InsertionPoint = a_pointA
                                                };
                                                rh2.DistanceFromStart1 = a_pointA.DistanceTo(beamM.BP.StartPlaneForDistance);
                                                rh2.DistanceFromReferenceSide = a_pointA.DistanceTo(rightCPlane);

                                                reults.Add(rh2);

                                                // поставить третью врезку
                                                RectHoleCut rh3 = new RectHoleCut(cut)
                                                {
                                                    Type = CutType.RectangularHole, Position = possition,
                                                    Angle = dirlcurveC.GetAngleOnPlane(yA.Normal, cutPossitionPlane.Normal),
                                                    CutDepth = cutDepth, CutLenght = cutLength, CutWidth = cutWidth,
                                                    CutPositionPlane = cutPossitionPlane,
                                                    DepthPoint = insertionPointA, InsertionPoint = a_pointB
                                                };
                                                rh3.DistanceFromStart1 = a_pointB.DistanceTo(beamM.BP.StartPlaneForDistance);
                                                rh3.DistanceFromReferenceSide = a_pointB.DistanceTo(rightCPlane);

                                                reults.Add(rh3);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {
            // Clearing here discards any cuts added before the failure.
            reults = [];
        }

        return reults;
    }



    /// <summary>
    /// Returns matching family instances in input order, skipping any whose location point lies
    /// within 0.0001 of an instance already kept. A null or empty list yields an empty result.
    /// </summary>
    public static List<FamilyInstance> FindDovtailRectangleMortises(List<Element> elements)
    {
        List<FamilyInstance> result = [];
        if (!elements.IsNullOrEmptyIList())
            {
                foreach (var e in elements)
                {
                    if (IsDovtailRectangleMortiseElement(e as FamilyInstance))
                    {
                        if (!result.Any(
                                c => LocationUtils.GetLocationPointPoint(c)
                                    .IsTwoPointsEqualByDoubleComparison(LocationUtils.GetLocationPointPoint(e),
                                        0.0001)))
                        {
                            result.Add(e as FamilyInstance);
                        }
                    }
                }
            }

        return result;
    }



    /// <summary>
    /// True only when the lowercased detail command name equals the single accepted name. Null
    /// input, or any exception while reading the name, gives false.
    /// </summary>
    public static bool IsDovtailRectangleMortiseElement(FamilyInstance? e)
    {
        try
        {
            if (e != null)
            {
                if (new List<string>() { "dovetail rectangle mortise" }.Any(c =>
                        c == e.GetDetailCommandName().ToLower()))
                {
                    return true;
                }
            }
        }
        catch
        {
        }

        return false;
    }
}
