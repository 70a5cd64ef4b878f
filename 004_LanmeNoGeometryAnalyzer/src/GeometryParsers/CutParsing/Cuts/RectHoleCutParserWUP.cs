/*
 * A rectangular opening (four walls at right angles, through the member or down to a bottom) on
 * one of the four long sides, measured by its centre: WUP machines mill it along its outline on
 * that side. The BTL and Hundegger parsers re-measure what CalculateRectHole finds.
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

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public class RectHoleCutParserWUP : ICutParser
{
    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            var hole = CalculateRectHole(beamM, cut);
            if (hole != null)
                return new List<ICut> { hole };
        }
        catch
        {
        }
        return new List<ICut>();
    }

    /// <summary>
    /// The opening on the cut's side: its outline there, its length (the longer way, AngleDir
    /// running towards the member's end) and width, its centre as the insertion point, and its
    /// depth from that side. Null when the cut is not on a long side or leaves no outline there.
    /// </summary>
    public static RectHoleCut CalculateRectHole(IParsedElement beamM, CutInfo cut)
    {
        if (cut.Position is not (CutPosition.TopSide or CutPosition.TableSide or CutPosition.FenceSide or CutPosition.FenceOpSide))
            return null;
        var plane = beamM.BP.GetBoundingPlaneByPosition(cut.Position);
        var loop = cut.CutFaces.SelectMany(f => f.EdgesAllAsCurves).Where(c => PlaneUtils.IsCurveOnPlane(plane, c, 0.001)).ToList();
        var longest = loop.OfType<Line>().OrderByDescending(c => c.Length).FirstOrDefault();
        beamM.BP.FindLeftRightSidePlanesForCutPossition(cut.Position, out Plane leftPlane, out Plane rightPlane);
        if (loop.Count < 3 || longest == null || rightPlane == null)
            return null;

        var lengthDir = longest.Direction.DotProduct(beamM.BP.Right.Normal) < 0 ? longest.Direction.Negate() : longest.Direction;
        var widthDir = plane.Normal.CrossProduct(lengthDir);
        var points = loop.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
        var along = points.Select(p => p.DotProduct(lengthDir)).ToList();
        var across = points.Select(p => p.DotProduct(widthDir)).ToList();
        var center = ProjectionUtils.PointProjectionOnPlane(plane,
            lengthDir * ((along.Min() + along.Max()) / 2) + widthDir * ((across.Min() + across.Max()) / 2));

        XYZ deepestPoint = null;
        var depth = CutParsingHelperUtils.CalculateDepth(cut.CutFaces, plane, ref deepestPoint);
        var oppositePlane = beamM.BP.GetBoundingPlaneByPosition(CutInfo.GetOpositePosition(cut.Position));

        return new RectHoleCut(cut)
        {
            Type = depth < plane.DistanceTo(oppositePlane.Origin) - 0.001 ? CutType.RectangularHole : CutType.RectangularOpening,
            InsertionPoint = center,
            DepthPoint = deepestPoint,
            CutLenght = along.Max() - along.Min(),
            CutWidth = across.Max() - across.Min(),
            CutDepth = depth,
            AngleDir = lengthDir,
            Angle = AngleUtils.RecalculateAngle(lengthDir.AngleOnPlaneTo(beamM.BP.Right.Normal, plane.Normal)),
            OpeningLoopOnPositionPlane = loop,
            CutPositionPlane = plane,
            LeftSidePlane = leftPlane,
            RightSidePlane = rightPlane,
            DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(center, beamM.BP.StartPlaneForDistance),
            DistanceFromReferenceSide = rightPlane.DistanceTo(center),
        };
    }
}
