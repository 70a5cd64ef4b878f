/*
 * Computes one machining operation from a cut's first face, working in the beam's reference planes
 * held in parsedElement.BP. The cut plane is crossed with the table side to get a line, and that
 * line is clipped between the two fence sides. A plane across the middle of that segment then
 * yields a height line between the table and top sides. Angle is measured on the top side between
 * the segment and a fence-side normal, and Bevel on the middle plane between the height line and
 * the cut normal projected on top. The cut's side label may be corrected first, and that label
 * picks which fence side and argument order are used.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Plane = Autodesk.Revit.DB.Plane;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;

public class CleanCutParserBvxClt : ICutParser
{
    public CleanCutParserBvxClt()
    {
    }

    /// <summary>
    /// Returns a one-element list for a usable cut. Returns an empty list when cut is null or has
    /// no faces, and null when the cut plane does not meet the table side or any step throws.
    /// </summary>
    public List<ICut> Calculate(IParsedElement parsedElement, CutInfo cut)
    {
        try
        {
            if (cut != null && !CollectionUtils.IsNullOrEmptyIList(cut.CutFaces))
            {
                // Only the first cut face is used; its normal and untransformed origin define the
                // cut plane.
                Plane cutPlane = PlaneUtils.NewPlane(cut.CutFaces[0].N, FaceUtils.GetNotTransformedOrigin(cut.CutFaces[0].F));
                Plane tablePlane = parsedElement.BP.TableSide;
                Line intLine = IntersectionUtils.PlanePlaneIntersection(cutPlane, tablePlane);
                if (intLine == null) return null;
                XYZ cutNormal = cut.CutFaces[0].N;
                XYZ cutCenter = FaceUtils.GetFaceCenter(cut.CutFaces[0].F, null);
                // The side label is checked against the face normal: the centre pushed a long way
                // along the normal must lie in front of the matching side plane, otherwise the
                // label is swapped. This writes to the caller's CutInfo, so the new label is still
                // there after the call.
                if (cut.Position == Enums.CutPosition.Left)
                {
                    if (!PointExtensions.IsPointInFrontOfPlane(cutCenter + cutNormal * 1000000, parsedElement.BP.Left, false))
                    {
                        cut.Position = Enums.CutPosition.Right;
                    }
                }
                else if (cut.Position == Enums.CutPosition.Right && !PointExtensions.IsPointInFrontOfPlane(cutCenter + cutNormal * 1000000, parsedElement.BP.Right, false))
                {
                    cut.Position = Enums.CutPosition.Left;
                }

                // Both fence sides are intersected with the table-side line, giving the segment
                // across the beam's width on the table. The fence-side end of that segment becomes
                // the insertion point.
                XYZ fenceOpPoint = PlaneExtensions.Intersect(parsedElement.BP.FenceSideOp, intLine, true);
                XYZ fencePoint = PlaneExtensions.Intersect(parsedElement.BP.FenceSide, intLine, true);
                Curve fenceLine = PointExtensions.NewLine(fenceOpPoint, fencePoint, true);
                // This plane passes through the segment's midpoint with its normal along the
                // segment. It crosses the cut plane in a line running up the beam's height, which
                // is then trimmed to the table and top sides.
                Plane middlePlane = PointExtensions.NewPlane(CurveExtensions.MiddlePoint(fenceLine), CurveExtensions.Direction(fenceLine).Negate());
                Curve heightLine = IntersectionUtils.PlanePlaneIntersection(cutPlane, middlePlane);
                XYZ tablePoint = PlaneExtensions.Intersect(parsedElement.BP.TableSide, heightLine, true);
                XYZ topPoint = PlaneExtensions.Intersect(parsedElement.BP.TopSide, heightLine, true);
                heightLine = PointExtensions.NewLine(tablePoint, topPoint, true);
                // The cut normal projected onto the top side is the reference direction for the
                // bevel measured in the middle plane.
                XYZ normalOnTop = VectorUtils.GetVectorOnPlane(cutNormal, parsedElement.BP.TopSide);

                MachineOperation machineCut = new MachineOperation(cut);
                machineCut.Angle = cut.Position == Enums.CutPosition.Left ? 0 : Math.PI;
                machineCut.Bevel = Math.PI / 2;
                machineCut.InsertionPoint = fencePoint;
                if (cut.Position == Enums.CutPosition.Left)
                {
                    // For a left cut the angle runs from the segment direction to the fence-side
                    // normal on the top side. A result above π is replaced by the reversed
                    // measurement, negated, so the turn direction is carried by the sign.
                    machineCut.Angle = VectorExtentions.GetAngleOnPlane(CurveExtensions.Direction(fenceLine), parsedElement.BP.FenceSide.Normal, parsedElement.BP.TopSide, false, false, false);
                    if (machineCut.Angle > Math.PI)
                    {
                        machineCut.Angle = VectorExtentions.GetAngleOnPlane(parsedElement.BP.FenceSide.Normal, CurveExtensions.Direction(fenceLine), parsedElement.BP.TopSide, false, false, false) * -1;
                    }

                    machineCut.Bevel = VectorExtentions.GetAngleOnPlane(CurveExtensions.Direction(heightLine), normalOnTop, middlePlane, false, false, false);
                }
                else
                {
                    // For a right cut the opposite fence side is the reference and both argument
                    // orders are reversed, mirroring the left-side angle and bevel.
                    machineCut.Angle = VectorExtentions.GetAngleOnPlane(parsedElement.BP.FenceSideOp.Normal, CurveExtensions.Direction(fenceLine), parsedElement.BP.TopSide, false, false, false);
                    if (machineCut.Angle > Math.PI)
                    {
                        machineCut.Angle = VectorExtentions.GetAngleOnPlane(CurveExtensions.Direction(fenceLine), parsedElement.BP.FenceSideOp.Normal, parsedElement.BP.TopSide, false, false, false) * -1;
                    }

                    machineCut.Bevel = VectorExtentions.GetAngleOnPlane(normalOnTop, CurveExtensions.Direction(heightLine), middlePlane, false, false, false);
                }

                // Depth is the insertion point's distance to the top side, and width is its
                // distance to the opposite fence side.
                machineCut.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(machineCut.InsertionPoint, parsedElement.BP.StartPlaneForDistance);
                machineCut.CutDepth = machineCut.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.TopSide, machineCut.InsertionPoint));
                machineCut.CutWidth = machineCut.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.FenceSideOp, machineCut.InsertionPoint));
                machineCut.Type = Enums.CutType.Cut;
                return new List<ICut> { machineCut };
            }
        }
        catch (Exception)
        {
            return null;
        }

        return new List<ICut>();
    }
}
