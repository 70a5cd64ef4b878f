/*
 * Parses a mortise with rounded corners (CutType.MortiseRadius): a closed loop on a long side made
 * of four straight walls joined by four corner faces (cylinders, or flat cut-offs). The longest wall
 * gives the length direction; length and width are the loop's extents along and across it, and the
 * corner radius is how far that wall stops short of the loop's length at each end. The depth runs
 * from the opening plane to the bottom face, or to the opposite side when the mortise goes through.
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
/// Recognises a round-cornered mortise from the cut's faces alone. No detail element is read.
/// </summary>
public class GeneralMortiseRadiusCutParser : ICutParser
{
    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            // Only the four long sides qualify, and the faces must classify as MortiseRadius. The
            // pattern `or` binds before `&&`, so both tests must hold.
            if (cut.Position is CutPosition.FenceOpSide or CutPosition.FenceSide or CutPosition.TableSide or
                    CutPosition.TopSide &&
                CutInfo.DefinePosibleOpeningCutTypeByFaces(cut) == CutType.MortiseRadius)
            {
                var edges = FaceInfo.ExtractEagesOnFace(cut.MainFace, cut.CutFaces);
                Plane openingPlane = beamM.BP.GetBoundingPlaneByPosition(cut.Position);
                Plane lPlane = null;
                Plane rPlane = null;
                beamM.BP.FindLeftRightSidePlanesForCutPossition(openingPlane, ref lPlane, ref rPlane);
                var oppPossition = CutPosition.None;
                // The opposite plane is the bottom used when the mortise goes through.
                // oppPossition is filled in through the ref argument.
                Plane opPlane = CutParsingHelperUtils.GetOpositePlane(beamM, cut.Position, ref oppPossition);

                // the longest flat face standing square on the opening plane is a long wall
                FaceInfo wall = null;
                XYZ dirL = null;
                double wallLength = 0;
                // Planar faces whose normal is perpendicular to the opening normal are the walls.
                // Bottom faces and the cylindrical corners are left out.
                foreach (var face in cut.CutFaces.Where(x => x.F is PlanarFace && VectorUtils.IsVectorsPerpendicular(x.N, openingPlane.Normal)))
                {
                    // Crossing the wall's normal with the opening normal gives the direction along
                    // that wall inside the opening plane.
                    XYZ d = face.N.CrossProduct(openingPlane.Normal).Normalize();
                    double extent = Extent(face.F.GetPointsOfFaceEadges(), d);
                    // The comparison is strictly greater, so among walls of equal extent the first
                    // one found is kept.
                    if (extent > wallLength)
                    {
                        wall = face;
                        dirL = d;
                        wallLength = extent;
                    }
                }

                // The loop on the main face must be closed, and the faces of its edges must stand
                // square on the opening plane. Otherwise nothing is returned.
                if (wall != null && lPlane != null && rPlane != null && opPlane != null && !edges.IsNullOrEmptyIList() &&
                    FaceInfo.IsClosedLoopOnMainFace(cut.MainFace, cut.CutFaces) &&
                    CutParsingHelperUtils.CheckIfFacesOfEdgesArePerpendicularToPositionPlane(edges, cut.CutFaces, openingPlane))
                {
                    XYZ dirW = wall.N.Normalize();
                    List<XYZ> loopPoints = edges.GetPoints().ToList();
                    double length = Extent(loopPoints, dirL);
                    double width = Extent(loopPoints, dirW);
                    // Each end of the longest wall falls short of the loop's length by one corner
                    // radius. For example, a loop 100 long with a wall 80 long gives a radius of
                    // (100 - 80) / 2 = 10.
                    double radius = (length - wallLength) / 2;

                    // The mean of the loop points, dropped onto the opening plane, serves as the
                    // centre and insertion point.
                    XYZ locationPoint = ProjectionUtils.PointProjectionOnPlane(openingPlane, loopPoints.GetMeanPoint());
                    XYZ op1 = ProjectionUtils.PointProjectionOnPlane(rPlane, locationPoint);

                    Line lCurveDepth = LineUtils.NewLine(locationPoint, locationPoint + openingPlane.Normal.Negate() * 1000);
                    // The default depth point lies on the opposite side, so a mortise with no hit
                    // bottom face is measured as going through.
                    XYZ pointDepth = ProjectionUtils.PointProjectionOnPlane(opPlane, locationPoint);
                    // The first face that the depth line meets exactly once gives the bottom.
                    // Faces whose intersection test throws are skipped.
                    foreach (var face in cut.CutFaces)
                    {
                        try
                        {
                            var intersections = IntersectionUtils.FindIntersectionMethod(lCurveDepth, face.F);
                            if (intersections != null && intersections.Count == 1)
                            {
                                pointDepth = intersections[0];
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }

                    List<XYZ> lengthPoints = [locationPoint - dirL * (length / 2), locationPoint + dirL * (length / 2)];
                    // Sorting fixes the order of the two ends, first along the left plane's normal
                    // and then along the member's right normal, so LengthCurve always runs the
                    // same way.
                    lengthPoints = lengthPoints.SortPointsByMultipleDirections(lPlane.Normal, beamM.BP.Right.Normal);

                    MortiseCut result = new MortiseCut(cut)
                    {
                        Type = CutType.MortiseRadius,
                        InsertionPoint = locationPoint,
                        DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(locationPoint, beamM.BP.StartPlaneForDistance),
                        CutPositionPlane = openingPlane,
                        LeftSidePlane = lPlane,
                        RightSidePlane = rPlane,
                        DistanceFromReferenceSide = locationPoint.DistanceTo(op1),
                        CutDepth = locationPoint.DistanceTo(pointDepth),
                        DepthPoint = pointDepth,
                        CornerRadius = radius,
                        CutWidth = width,
                        CutLenght = length,
                        LengthCurve = lengthPoints[0].NewLineBound(lengthPoints[1]),
                        WidthCurve = (locationPoint + dirW * (width / 2)).NewLineBound(locationPoint - dirW * (width / 2))
                    };
                    return new List<ICut> { result };
                }
            }
        }
        catch
        {
        }

        // Any failure above, including an exception, gives an empty list.
        return [];
    }

    /// <summary>
    /// Gives the spread of the points along a direction, which is 0 when there are no points. For
    /// example, projections of 2, 5 and 9 give 9 - 2 = 7.
    /// </summary>
    private static double Extent(IEnumerable<XYZ> points, XYZ direction)
    {
        var d = points.Select(p => p.DotProduct(direction)).ToList();
        return d.Count == 0 ? 0 : d.Max() - d.Min();
    }
}
