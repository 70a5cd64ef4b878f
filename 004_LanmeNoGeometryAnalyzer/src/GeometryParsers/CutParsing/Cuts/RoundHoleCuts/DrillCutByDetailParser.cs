/*
 * A drill detail (CNC command "drill") hosted on or nested near a member, as a drilled hole: the
 * detail's connector is the point the drill starts from, its normal (either way) the drill axis,
 * CNC Diameter (or Hole Diameter) and CNC Depth its size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts
{
    public class DrillCutByDetailParser : ICutParser
    {
        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                if (beamM != null && cut?.CuttingElement != null && IsDrillElement(cut.CuttingElement))
                {
                    var drill = CreateDrillCutFromElement(beamM, cut);
                    if (drill != null)
                        return new List<ICut>() { drill };
                }
            }
            catch { }

            return new List<ICut>();
        }

        /// <summary>
        /// The hole as the detail alone gives it, with no member: its start point, axis, diameter
        /// and depth. Null when the detail has no point or direction.
        /// </summary>
        public static DrillCut InitializeByDetail(FamilyInstance detail)
        {
            try
            {
                var insertionPoint = CutsByDetailsHelperUtils.GetLocationPointByConnector(detail);
                var direction = CutsByDetailsHelperUtils.GetDetailNormalByPriority(detail)?.Normalize();
                if (insertionPoint != null && direction != null)
                {
                    var depth = detail.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable();
                    return new DrillCut()
                    {
                        CutData = new CutInfo() { CuttingElement = detail, Type = CutType.DrillByDetail },
                        Type = CutType.DrillByDetail,
                        InsertionPoint = insertionPoint,
                        DepthDirection = direction,
                        Diameter = ParameterUtilsAc.GetParameter_InstanceOrType(detail, new List<string>() { "CNC Diameter", "Hole Diameter" }).GetParameterValueAsDoubleNotNullable(),
                        Depth = depth,
                        CutDepth = depth,
                        DepthPoint = insertionPoint + direction * depth,
                    };
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Places the detail's hole on the member: it is drilled from the bounding plane nearest the
        /// detail's point that its axis crosses, into the member; the hole starts where the axis
        /// meets that plane and is as much deeper as the detail's point lies inside the member.
        /// </summary>
        public static DrillCut CreateDrillCutFromElement(IParsedElement beamM, CutInfo cut)
        {
            var drill = InitializeByDetail(cut.CuttingElement as FamilyInstance);
            if (drill == null || DoubleUtilities.IsDoublesEqual(0, drill.Diameter))
                return null;

            var cutPositionPlane = beamM.BP.AllPlanes.Where(p => Math.Abs(p.Normal.DotProduct(drill.DepthDirection)) > 0.0001)
                .OrderBy(p => drill.InsertionPoint.DistanceTo(p)).FirstOrDefault();
            // Whichever way the detail's normal points, the hole runs into the member.
            var axis = cutPositionPlane != null && cutPositionPlane.Normal.DotProduct(drill.DepthDirection) > 0 ? drill.DepthDirection.Negate() : drill.DepthDirection;

            var position = cutPositionPlane == null ? CutPosition.None : beamM.BP.FindPositionByNormal(cutPositionPlane.Normal);
            if (position == CutPosition.None)
                return null;

            var entryPoint = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(drill.InsertionPoint, axis), cutPositionPlane, true);
            if (entryPoint == null)
                return null;

            var result = new DrillCut(cut)
            {
                Position = position,
                DepthDirection = axis,
                Diameter = drill.Diameter,
                InsertionPoint = entryPoint,
                CutPositionPlane = cutPositionPlane,
                DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(entryPoint, beamM.BP.StartPlaneForDistance),
            };
            result.Depth = result.CutDepth = entryPoint.DistanceTo(drill.InsertionPoint) + drill.Depth;
            result.DepthPoint = entryPoint + axis * result.Depth;
            if (result.Depth > 0.0001)
                result.Axis = LineUtils.NewLineBound(entryPoint, result.DepthPoint);

            Plane leftSidePlane = null;
            Plane rightSidePlane = null;
            beamM.BP.FindLeftRightSidePlanesForCutPossition(cutPositionPlane, ref leftSidePlane, ref rightSidePlane);
            if (rightSidePlane != null)
            {
                result.LeftSidePlane = leftSidePlane;
                result.RightSidePlane = rightSidePlane;
                result.crossMeasPlane1 = rightSidePlane;
                result.CrossMeas1 = result.DistanceFromReferenceSide = entryPoint.DistanceTo(rightSidePlane.PointProjectionOnPlane(entryPoint));
            }

            if (position == CutPosition.Left || position == CutPosition.Right)
            {
                // On an end the second cross measure runs from the plane square to the reference side.
                Plane crossMeasPlane2 = beamM.BP.FindPlaneWith90DegAngleToPlaneInRegardsOfEndPlane(rightSidePlane ?? cutPositionPlane, cutPositionPlane.Normal);
                if (crossMeasPlane2 != null)
                    result.CrossMeas2 = entryPoint.DistanceTo(crossMeasPlane2.PointProjectionOnPlane(entryPoint));
            }

            // Bevel: the axis' tilt from the face (90° square to it); Angle: the direction it leans
            // to on the face, from the member's length (90° when it doesn't lean).
            result.Bevel = Math.PI / 2 - axis.AngleTo(cutPositionPlane.Normal.Negate());
            var onFace = axis - cutPositionPlane.Normal * axis.DotProduct(cutPositionPlane.Normal);
            var lengthDir = position == CutPosition.Left || position == CutPosition.Right ? rightSidePlane?.Normal : beamM.BP.Right.Normal;
            result.Angle = onFace.GetLength() < 0.0001 || lengthDir == null
                ? Math.PI / 2
                : AngleUtils.RecalculateAngle(onFace.AngleOnPlaneTo(lengthDir, cutPositionPlane.Normal));

            return result;
        }

        public static bool IsDrillElement(Element e)
        {
            try
            {
                if (e != null)
                {
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower() == "drill";
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>The drill details nested in a detail family, each as a drill-by-detail cut.</summary>
        public static List<CutInfo> ExtractDrillDetailsCuts(FamilyInstance detail)
        {
            var result = new List<CutInfo>();
            if (detail == null)
                return result;
            foreach (var id in detail.GetSubComponentIds())
            {
                var subElement = detail.Document.GetElement(id);
                if (IsDrillElement(subElement))
                    result.Add(new CutInfo() { CuttingElement = subElement, Type = CutType.DrillByDetail });
            }
            return result;
        }
    }
}
