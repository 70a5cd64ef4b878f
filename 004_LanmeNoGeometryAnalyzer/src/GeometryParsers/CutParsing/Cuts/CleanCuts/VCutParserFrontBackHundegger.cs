/*
 * Finds a V cut on a beam end made of exactly two planar faces whose shared edge runs along the
 * top side's normal. It measures each face alone with the end-cut parser it is given, then packs
 * both results into one VCutOperation. The Hundegger and BTLX parsers share CalculateByEndCuts and
 * differ only in the end-cut parser they pass. A failed check, a null end-cut result or any
 * exception gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;

/// <summary>
/// A V cut on a beam end whose two faces meet along an edge running from the front to the back
/// (square to the top side), so that the V shows on the top side. Each face is measured as the
/// machine's clean end cut; the edge's distances from the two fence sides tell where each cut stops.
/// </summary>
public class VCutParserFrontBackHundegger : ICutParser
{
    public List<ICut> Calculate(IParsedElement parsedElement, CutInfo cut)
    {
        return CalculateByEndCuts(parsedElement, cut, new CleanCutParserHundegger());
    }

    internal static List<ICut> CalculateByEndCuts(IParsedElement parsedElement, CutInfo cut, ICutParser endCutParser)
    {
        try
        {
            if (cut?.CutFaces == null || cut.CutFaces.Count != 2 || !cut.CutFaces.All(f => f.F is PlanarFace))
            {
                return new List<ICut>();
            }

            var bp = parsedElement.BP;

            // The shared edge must be a straight line parallel to the top side's normal, within
            // 0.0001, in either direction; any other edge is not this front/back V.
            if (!(FaceInfo.GetConnectionEdge(cut.CutFaces[0], cut.CutFaces[1])?.AsCurve() is Line connectionLine)
                || !connectionLine.Direction.AreEqualInAnyDirection(bp.TopSide.Normal, 0.0001))
            {
                return new List<ICut>();
            }

            Plane leftPlane = null;
            Plane rightPlane = null;
            // The planes to the left and right of the top side are the two fence sides the two
            // cuts are measured from.
            bp.FindLeftRightSidePlanesForCutPossition(CutPosition.TopSide, ref leftPlane, ref rightPlane);

            if (leftPlane == null || rightPlane == null)
            {
                return new List<ICut>();
            }

            // both faces look out of the same end of the beam
            var dir1 = cut.CutFaces[0].N.DotProduct(bp.Right.Normal);
            var dir2 = cut.CutFaces[1].N.DotProduct(bp.Right.Normal);

            // A face with no component along the beam's right normal, or two faces with opposite
            // signs, cannot form one end. A positive sign picks the Right (end) side, a negative
            // one the Left (start) side.
            if (dir1.IsDoublesEqual(0) || dir2.IsDoublesEqual(0) || dir1 > 0 != dir2 > 0)
            {
                return new List<ICut>();
            }

            var endPosition = dir1 > 0 ? CutPosition.Right : CutPosition.Left;

            // the first cut is the one on the left side
            var faces = cut.CutFaces.OrderBy(f => DistanceToPlane(f.C, leftPlane)).ToList();

            // The faces are sorted by their centres' distance to the left plane, so endCuts[0] is
            // the face nearer the left side. Each face is parsed as its own start or end cut, and
            // only the first result is kept.
            var endCuts = faces.Select(f => endCutParser.Calculate(parsedElement, new CutInfo()
            {
                Type = endPosition == CutPosition.Right ? CutType.EndCut : CutType.StartCut,
                Position = endPosition,
                CutFaces = new List<FaceInfo>() { f },
                MainFace = f,
                HostSolidData = parsedElement,
            })?.FirstOrDefault() as MachineOperation).ToList();

            if (endCuts.Any(x => x == null))
            {
                return new List<ICut>();
            }

            // The apex is the middle of the shared edge, and its distances to the two side planes
            // say where each cut stops.
            var apex = CurveUtils.GetMiddlePointOfCurve(connectionLine);

            var vCut = new VCutOperation(cut)
            {
                Type = CutType.VCut,
                Position = endPosition,
                Orientation = endPosition,
                Angle1 = endCuts[0].Angle,
                Bevel1 = endCuts[0].Bevel,
                DistanceFromStart1 = endCuts[0].DistanceFromStart1,
                InsertionPoint = endCuts[0].InsertionPoint,
                Angle2 = endCuts[1].Angle,
                Bevel2 = endCuts[1].Bevel,
                DistanceFromStart2 = endCuts[1].DistanceFromStart1,
                ReferenceSide1 = bp.FindPositionByNormal(leftPlane.Normal),
                ReferenceSide2 = bp.FindPositionByNormal(rightPlane.Normal),
                CutCenterDistanceFromLeftSide = DistanceToPlane(apex, leftPlane),
                CutCenterDistanceFromRightSide = DistanceToPlane(apex, rightPlane),
            };

            // CrossMeas1 and CrossMeas2 carry the same two apex distances in the base class
            // fields.
            vCut.CrossMeas1 = vCut.CutCenterDistanceFromLeftSide;
            vCut.CrossMeas2 = vCut.CutCenterDistanceFromRightSide;

            return new List<ICut>() { vCut };
        }
        catch
        {
        }

        return new List<ICut>();
    }

    /// <summary>
    /// The distance is measured to the point's projection on the plane, so it is never negative and
    /// does not show which side of the plane the point lies on.
    /// </summary>
    private static double DistanceToPlane(XYZ p, Plane plane) => p.DistanceTo(ProjectionUtils.PointProjectionOnPlane(plane, p));
}
