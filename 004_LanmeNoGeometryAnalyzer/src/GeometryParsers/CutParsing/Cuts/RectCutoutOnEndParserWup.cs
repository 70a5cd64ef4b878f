/*
 * A rectangular cutout on a member's end (two walls and a bottom, open at the end and through
 * the member), as WUP machines saw it: placed by the middle of its mouth on the end, its width
 * across the walls and its length from the end to its bottom.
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
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

/// <summary>
/// Measures a slot cut into a member's end as a rectangular cutout that passes from one long side
/// to the other.
/// </summary>
public class RectCutoutOnEndParserWup : ICutParser
{
    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            // The end is found from the cut's faces, and Left is preferred when faces reach both
            // ends.
            var sides = beamM.BF.FindCutPositions(cut.CutFaces);
            var end = sides.Contains(CutPosition.Left) ? CutPosition.Left : sides.Contains(CutPosition.Right) ? CutPosition.Right : CutPosition.None;
            var endPlane = beamM.BP.GetBoundingPlaneByPosition(end);
            // Without an end plane there is no mouth to measure from, so nothing is returned.
            if (endPlane == null)
                return new List<ICut>();

            // The bottom is the planar face parallel to the end, in either direction.
            var bottom = cut.CutFaces.Find(f => f.F is PlanarFace && f.N.AreEqualInAnyDirection(endPlane.Normal));
            // The walls are planar faces square to the end. Exactly two parallel ones are
            // required.
            var walls = cut.CutFaces.FindAll(f => f.F is PlanarFace && f.N.DotProduct(endPlane.Normal).IsDoubleEqual(0));
            if (bottom == null || walls.Count != 2 || !walls[0].N.AreEqualInAnyDirection(walls[1].N))
                return new List<ICut>();

            // It runs through the member between the two long sides its walls do not face.
            var throughDir = endPlane.Normal.CrossProduct(walls[0].N);
            // The cut's own long side is kept when its normal runs along the through direction.
            // Otherwise the side whose normal matches the through direction, or its negation, is
            // used.
            var position = cut.Position is CutPosition.TopSide or CutPosition.TableSide or CutPosition.FenceSide or CutPosition.FenceOpSide
                && beamM.BP.GetBoundingPlaneByPosition(cut.Position).Normal.AreEqualInAnyDirection(throughDir)
                ? cut.Position
                : new[] { throughDir, throughDir.Negate() }.Select(beamM.BP.FindPositionByNormal).FirstOrDefault(p => p != CutPosition.None);
            var plane = beamM.BP.GetBoundingPlaneByPosition(position);
            beamM.BP.FindLeftRightSidePlanesForCutPossition(position, out Plane leftPlane, out Plane rightPlane);
            if (plane == null || rightPlane == null)
                return new List<ICut>();

            // The midpoint of the two wall centres is moved onto the end and then onto the side
            // plane. That gives the middle of the mouth on the side's end edge.
            var insertionPoint = ProjectionUtils.PointProjectionOnPlane(plane,
                ProjectionUtils.PointProjectionOnPlane(endPlane, (walls[0].C + walls[1].C) / 2));
            var oppositePlane = beamM.BP.GetBoundingPlaneByPosition(CutInfo.GetOpositePosition(position));

            // The width is the gap between the walls along their normal; Abs allows for walls
            // facing either way, so centres 0 and 0.4 apart give 0.4. The length runs from the end
            // to the bottom's centre, and the depth is the member's full thickness.
            var cutout = new RectHoleCut(cut)
            {
                Type = CutType.EndRectCutout,
                Position = position,
                EndCutPosition = end,
                InsertionPoint = insertionPoint,
                CutWidth = System.Math.Abs((walls[1].C - walls[0].C).DotProduct(walls[0].N)),
                CutLenght = endPlane.DistanceTo(bottom.C),
                CutDepth = plane.DistanceTo(oppositePlane.Origin),
                Bevel = bottom.N.AngleTo(plane.Normal),
                CutPositionPlane = plane,
                LeftSidePlane = leftPlane,
                RightSidePlane = rightPlane,
                DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(insertionPoint, beamM.BP.StartPlaneForDistance),
                DistanceFromReferenceSide = rightPlane.DistanceTo(insertionPoint),
            };
            return new List<ICut> { cutout };
        }
        catch
        {
        }
        return new List<ICut>();
    }
}
