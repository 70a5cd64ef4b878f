/*
 * Drills read from the cylindrical faces a hole left in a member: one drill for each cylinder
 * (faces sharing an axis and a radius). A drill enters where its faces open on a side of the
 * member and goes as deep as the faces reach, or through to the side where they open again.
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
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts
{
    public class DrillCutByCylindricalFacesInfoParser : ICutParser
    {
        private const double OnPlaneTolerance = 0.001;

        /// <summary>Every side a drill may enter from: the four long sides first, then the ends.</summary>
        public static readonly List<CutPosition> AllSides = new List<CutPosition>
        {
            CutPosition.TopSide, CutPosition.FenceSide, CutPosition.TableSide, CutPosition.FenceOpSide, CutPosition.Left, CutPosition.Right
        };

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            var result = new List<ICut>();
            try
            {
                foreach (var cylinder in GroupByCylinder(cut.CutFaces))
                {
                    var drill = CreateDrillCut(beamM, cut, cylinder, AllSides);
                    if (drill != null)
                        result.Add(drill);
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>The cylindrical faces, grouped by the cylinder (axis line and radius) they lie on.</summary>
        public static List<List<FaceInfo>> GroupByCylinder(List<FaceInfo> faces)
        {
            var groups = new List<List<FaceInfo>>();
            foreach (var face in faces.Where(f => f.F is CylindricalFace))
            {
                GetCylinder(face, out var origin, out var axis, out var radius);
                var group = groups.Find(g =>
                {
                    GetCylinder(g[0], out var o, out var a, out var r);
                    return r.IsDoubleEqual(radius) && a.CrossProduct(axis).IsZeroLength() && (origin - o).CrossProduct(a).GetLength() < OnPlaneTolerance;
                });
                if (group != null)
                    group.Add(face);
                else
                    groups.Add(new List<FaceInfo> { face });
            }
            return groups;
        }

        /// <summary>
        /// The drill of one cylinder, entering from the first of the allowed sides (the cut's own
        /// position first) on which its faces open; null when it opens on none of them.
        /// </summary>
        public static DrillCut CreateDrillCut(IParsedElement beamM, CutInfo cut, List<FaceInfo> cylinder, List<CutPosition> allowedSides)
        {
            GetCylinder(cylinder[0], out var origin, out var axis, out var radius);
            var edges = cylinder.SelectMany(f => f.EdgesAllAsCurves).ToList();
            var openSides = AllSides.FindAll(s => edges.Any(c => PlaneUtils.IsCurveOnPlane(beamM.BP.GetBoundingPlaneByPosition(s), c, OnPlaneTolerance)));

            var position = allowedSides.Contains(cut.Position) && openSides.Contains(cut.Position)
                ? cut.Position
                : allowedSides.Find(openSides.Contains);
            var plane = beamM.BP.GetBoundingPlaneByPosition(position);
            if (position == CutPosition.None || plane == null || axis.DotProduct(plane.Normal).IsDoubleEqual(0))
                return null;

            var depthDir = axis.DotProduct(plane.Normal) < 0 ? axis : axis.Negate();
            var entry = AxisOnPlane(origin, axis, plane);

            // Through when the faces open again on another side; else as deep as they reach.
            var exitSide = openSides.Find(s => s != position && !axis.DotProduct(beamM.BP.GetBoundingPlaneByPosition(s).Normal).IsDoubleEqual(0));
            var goesThrough = exitSide != CutPosition.None;
            var depthPoint = goesThrough
                ? AxisOnPlane(origin, axis, beamM.BP.GetBoundingPlaneByPosition(exitSide))
                : entry + depthDir * FaceInfo.CollectAllCutFacesPoints(cylinder).Max(p => (p - entry).DotProduct(depthDir));

            beamM.BP.FindLeftRightSidePlanesForCutPossition(position, out Plane leftPlane, out Plane rightPlane);
            if (rightPlane == null)
                return null;

            var drill = new DrillCut(cut)
            {
                Type = goesThrough ? CutType.RoundOpening : CutType.RoundHole,
                Position = position,
                Diameter = radius * 2,
                CutWidth = radius * 2,
                InsertionPoint = entry,
                DepthPoint = depthPoint,
                DepthDirection = depthDir,
                Depth = entry.DistanceTo(depthPoint),
                CutDepth = entry.DistanceTo(depthPoint),
                Axis = Line.CreateBound(entry, depthPoint),
                CutPositionPlane = plane,
                LeftSidePlane = leftPlane,
                RightSidePlane = rightPlane,
                crossMeasPlane1 = rightPlane,
                DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(entry, beamM.BP.StartPlaneForDistance),
                DistanceFromReferenceSide = rightPlane.DistanceTo(entry),
                CrossMeas1 = rightPlane.DistanceTo(entry),
                Bevel = depthDir.AngleTo(plane.Normal.Negate()),
            };

            // The turn of a slanted drill on its side is read from the member's length (from the
            // reference side on an end).
            var isEnd = position == CutPosition.Left || position == CutPosition.Right;
            if (!drill.Bevel.IsDoubleEqual(0))
                drill.Angle = (isEnd ? rightPlane.Normal : beamM.BP.Right.Normal).AngleOnPlaneTo(depthDir, plane.Normal);

            if (isEnd)
            {
                var crossDir = plane.Normal.CrossProduct(rightPlane.Normal);
                var crossPlane = beamM.BP.FindPlaneByNormal(crossDir, true) ?? beamM.BP.FindPlaneByNormal(crossDir.Negate(), true);
                if (crossPlane != null)
                    drill.CrossMeas2 = crossPlane.DistanceTo(entry);
            }

            return drill;
        }

        private static XYZ AxisOnPlane(XYZ origin, XYZ axis, Plane plane) =>
            origin + axis * ((plane.Origin - origin).DotProduct(plane.Normal) / axis.DotProduct(plane.Normal));

        /// <summary>The cylinder of a face, in the coordinates its FaceInfo works in.</summary>
        private static void GetCylinder(FaceInfo face, out XYZ origin, out XYZ axis, out double radius)
        {
            var cylinder = (CylindricalFace)face.F;
            origin = face.T != null ? face.T.OfPoint(cylinder.Origin) : cylinder.Origin;
            axis = (face.T != null ? face.T.OfVector(cylinder.Axis) : cylinder.Axis).Normalize();
            radius = cylinder.get_Radius(0).GetLength();
        }
    }
}
