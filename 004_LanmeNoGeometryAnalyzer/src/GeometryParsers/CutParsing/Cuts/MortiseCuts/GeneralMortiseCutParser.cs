/*
 * Recognises a mortise on a side of a parsed beam from the faces of a cut and describes it as a
 * single MortiseCut. Calculate accepts only cuts on the four long sides and classifies them from
 * their faces. It routes plain mortises to CalculateMortise and radius mortises to
 * GeneralMortiseRadiusCutParser. CalculateMortise locates the opening from the closed edge loop on
 * the main face and measures depth along the side normal. It builds length and width from exactly
 * two cylindrical faces of equal radius, and returns an empty list whenever a condition fails or
 * an exception occurs.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;

/// <summary>
/// Калькулятор врезки ласточкин хвост, цилиндров в гнездо
/// </summary>
public class GeneralMortiseCutParser : ICutParser
{
    /// <summary>
    /// Any other cut type, a position on an end face, or a thrown exception gives an empty list.
    /// </summary>
    public List<ICut> Calculate(IParsedElement BeamData, CutInfo cut)
    {
        try
        {
            //при условии что грани находятся на одной из боковых сторон а не на торцах весей
            if (cut.Position is CutPosition.FenceOpSide or CutPosition.FenceSide or CutPosition.TableSide or
                CutPosition.TopSide)
            {
                Document doc = BeamData.E.Document;

                CutType posibleType = CutInfo.DefinePosibleOpeningCutTypeByFaces(cut);

                if (posibleType == CutType.Mortise)
                {
                    return CalculateMortise(BeamData, cut);
                }
                else if (posibleType == CutType.MortiseRadius)
                {
                    GeneralMortiseRadiusCutParser mgP = new GeneralMortiseRadiusCutParser();
                    return mgP.Calculate(BeamData, cut);
                }
            }
        }
        catch
        {
        }

        return [];
    }



    /// <summary>
    /// Repeats the position and type checks from Calculate, so it also returns an empty list when
    /// called directly for a cut that is not a mortise on a long side.
    /// </summary>
    public List<ICut> CalculateMortise(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            //при условии что грани находятся на одной из боковых сторон а не на торцах весей
            if (cut.Position is CutPosition.FenceOpSide or CutPosition.FenceSide or CutPosition.TableSide or
                CutPosition.TopSide)
            {
                Document doc = beamM.E.Document;

                CutType posibleType = CutInfo.DefinePosibleOpeningCutTypeByFaces(cut);

                if (posibleType == CutType.Mortise)
                {
                    var edges = FaceInfo.ExtractEagesOnFace(cut.MainFace, cut.CutFaces);

                    // The beam side plane for the cut position. The faces of the edges must be
                    // perpendicular to it, meaning the mortise walls run straight into the beam.
                    Plane openingPlane = beamM.BP.GetBoundingPlaneByPosition(cut.Position);

                    if (CutParsingHelperUtils.CheckIfFacesOfEdgesArePerpendicularToPositionPlane(edges,
                            cut.CutFaces, openingPlane))
                    {
                        Plane? lPlane = null;
                        Plane? rPlane = null;
                        beamM.BP.FindLeftRightSidePlanesForCutPossition(openingPlane, ref lPlane, ref rPlane);

                        if (lPlane != null && rPlane != null)
                        {
                            if (!EdgeUtils.GetEdgesAsCurves(edges).IsNullOrEmptyIList())
                            {
                                var oppPossition = CutPosition.None;

                                // The side opposite the cut side is the fallback floor for the
                                // depth measurement.
                                Plane? opPlane =
                                    CutParsingHelperUtils.GetOpositePlane(beamM, cut.Position, ref oppPossition);

                                if (opPlane != null)
                                {
                                    XYZ? locationPoint = null;

                                    // A location point is set only when the cut forms a closed
                                    // loop on the main face, as the mean of the edge points. An
                                    // open loop leaves it null and ends with no cut.
                                    if (FaceInfo.IsClosedLoopOnMainFace(cut.MainFace, cut.CutFaces))
                                    {
                                        locationPoint = edges.GetPoints().GetMeanPoint();
                                    }

                                    if (locationPoint != null)
                                    {
                                        // Projection onto the right flanking plane; the distance
                                        // from the location point to it becomes
                                        // DistanceFromReferenceSide.
                                        XYZ? op1 = ProjectionUtils.PointProjectionOnPlane(rPlane, locationPoint);

                                        if (op1 != null)
                                        {
                                      LineUtils.MakeLineUnbound(beamM.LC_by_Solids as Line);
                                      locationPoint = ProjectionUtils.PointProjectionOnPlane(openingPlane, locationPoint);

                                        XYZ p0 = locationPoint;
                                        // A 1000-unit segment from the opening into the beam along
                                        // the inward normal, used to probe the cut faces for the
                                        // bottom.
                                        XYZ p1 = p0 + (openingPlane.Normal).Negate() * 1000;
                                        Line lCurveDepth = LineUtils.NewLine(p0, p1);

                                        //разница между двумя проекциями - это будет глубина посадки
                                        XYZ? pointDepth = ProjectionUtils.PointProjectionOnPlane(opPlane, locationPoint);
                                        // The initial depth is the full distance to the opposite
                                        // side, as for a through mortise.
                                        var distanceDepth = locationPoint.DistanceTo(pointDepth);

                                        //Проходимся по всем граням
                                        foreach (var face in cut.CutFaces)
                                        {
                                            try
                                            {
                                                // The first cut face crossed exactly once by the
                                                // probe sets the depth point and depth. Faces that
                                                // throw, or that give zero or several hits, are
                                                // skipped; if none qualifies, the through depth
                                                // stays.
                                                var intersections =
                                                    IntersectionUtils.FindIntersectionMethod(lCurveDepth, face.F);

                                                if (intersections != null && intersections.Count == 1)
                                                {
                                                    pointDepth = intersections[0];
                                                    distanceDepth = locationPoint.DistanceTo(intersections[0]);
                                                    break;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // The rounded ends come from cylindrical faces, and
                                        // exactly two are required, otherwise no cut is returned.
                                        var cylinderFaces = cut.CutFaces.Where(
                                                          x => x.F is CylindricalFace)
                                            .Select(x => x.F as CylindricalFace)
                                            .ToList();


                                        if (cylinderFaces != null && cylinderFaces.Count == 2)
                                        {
                                            XYZ? r0 = cylinderFaces[0].get_Radius(0);
                                            XYZ? r1 = cylinderFaces[1].get_Radius(0);

                                            // Each radius is the length of the cylinder's radius
                                            // vector at parameter 0, and both must be equal. That
                                            // radius becomes the corner radius and doubles to the
                                            // width; for example, radius 10 gives width 20.
                                            var pointR0 = locationPoint.DistanceTo(locationPoint + r0);
                                            var pointR1 = locationPoint.DistanceTo(locationPoint + r1);

                                            if (pointR0.IsDoublesEqual(pointR1))
                                            {
                                                MortiseCut rh1 = new MortiseCut(cut)
                                                {
                                                    Type = posibleType,
                                                    InsertionPoint = locationPoint,
                                                    DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(locationPoint, beamM.BP.StartPlaneForDistance),
                                                    CutPositionPlane = openingPlane,
                                                    LeftSidePlane = lPlane,
                                                    RightSidePlane = rPlane,
                                                    DistanceFromReferenceSide = locationPoint.DistanceTo(op1),
                                                    CutDepth = distanceDepth,
                                                    DepthPoint = pointDepth,
                                                    CornerRadius = pointR0,
                                                    CutWidth = pointR0 * 2
                                                };

                                                // Cylinder origins projected onto the opening plane
                                                // give the centres of the two rounded ends.
                                                XYZ pJ0 = ProjectionUtils.PointProjectionOnPlane(openingPlane,
                                                    FaceUtils.GetNotTransformedOrigin(cylinderFaces[0]));

                                                XYZ pJ1 = ProjectionUtils.PointProjectionOnPlane(openingPlane,
                                                    FaceUtils.GetNotTransformedOrigin(cylinderFaces[1]));


                                                List<XYZ> arrangePoints = [pJ0, pJ1];


                                                // Sorting by the left-plane normal and then the beam
                                                // right normal fixes which centre starts the length
                                                // curve, so its direction does not depend on face
                                                // order.
                                                arrangePoints = arrangePoints.SortPointsByMultipleDirections(
                                                    lPlane.Normal, beamM.BP.Right.Normal);

                                                rh1.LengthCurve = arrangePoints[0].NewLineBound(arrangePoints[1]);

                                                // Extending by the radius at each end turns the
                                                // centre-to-centre segment into the full slot
                                                // length; for example, centres 60 apart with radius
                                                // 10 give length 80.
                                                rh1.LengthCurve = rh1.LengthCurve.LenthenCurve(
                                                    pointR0,
                                                    pointR0);

                                                rh1.CutLenght = rh1.LengthCurve.ApproximateLength;

                                                // The width direction is the length curve rotated 90
                                                // degrees about the opening normal around the
                                                // location point. The width curve spans one radius
                                                // either side of the location point.
                                                XYZ directionWidth = VectorUtils.GetVectorOfCurve(
                                                    TransformUtils.GetLineTransformed(
                                                        Transform.CreateRotationAtPoint(openingPlane.Normal,
                                                            Math.PI / 2, locationPoint),
                                                        rh1.LengthCurve.Clone() as Line));

                                                rh1.WidthCurve =
                                                    (locationPoint + directionWidth * pointR0).NewLineBound(
                                                        locationPoint + directionWidth.Negate() * pointR0);

                                                return new List<ICut> { rh1 };
                                            }
                                        }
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
        }

        return [];
    }
}
