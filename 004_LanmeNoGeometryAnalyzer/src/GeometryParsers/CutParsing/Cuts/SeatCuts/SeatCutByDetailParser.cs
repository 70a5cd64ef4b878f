/*
 * A lap (seat cut) placed by a detail family whose "CNC Command" is "lap". The detail's point sits
 * in the middle of the lap on the beam side it machines; its length direction runs along the lap,
 * its normal points out of that side. Sizes come from "CNC Length", "CNC Width" and "CNC Depth".
 * Distances are taken at the lap's centre (the Hundegger way); SeatCutParserByDetailBTL moves them
 * to the lap's start.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class SeatCutByDetailParser : ICutParser
    {
        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            try
            {
                var detail = cutInfo?.CuttingElement as FamilyInstance;
                if (detail != null && IsLapElement(detail))
                {
                    var lap = CreateLap(element, cutInfo, detail, CutType.LapByDetail);
                    if (lap != null)
                    {
                        return new List<ICut> { lap };
                    }
                }
            }
            catch { }

            return new List<ICut>();
        }

        /// <summary>
        /// The lap the detail describes, or null when a size is not positive, the detail's point
        /// lies outside the beam or no side of the beam faces the detail's normal.
        /// </summary>
        internal static SeatCut CreateLap(IParsedElement element, CutInfo cutInfo, FamilyInstance detail, CutType type)
        {
            double length = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Length"));
            double width = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Width"));
            double depth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Depth"));
            if (length <= 0 || width <= 0 || depth <= 0)
            {
                return null;
            }

            var lp = detail.GetLocationPointByConnector();
            if (lp == null || !element.BP.IsPointInside(lp, true, 0.017))
            {
                return null;
            }

            var lDir = detail.GetDetailLengthDirection();
            var wDir = detail.GetDetailWidthDirection();
            var normal = detail.GetDetailNormalByPriority();
            var pos = element.BP.FindSidePlaneBySmallestAngleToDir(normal, element.BP.Right.Normal);
            if (pos == null)
            {
                return null;
            }

            var position = element.BP.FindPositionByNormal(pos.Normal);
            Plane leftP = null;
            Plane rightP = null;
            element.BP.FindLeftRightSidePlanesForCutPossition(pos, ref leftP, ref rightP);
            if (position == CutPosition.None || leftP == null || rightP == null)
            {
                return null;
            }

            // The length runs from the beam's start towards its end, the heel line away from the
            // reference side.
            if (lDir.DotProduct(element.BP.Right.Normal) < 0)
            {
                lDir = lDir.Negate();
            }
            if (wDir.DotProduct(rightP.Normal) > 0)
            {
                wDir = wDir.Negate();
            }

            var onSide = ProjectionUtils.PointProjectionOnPlane(pos, lp);
            var cutDepth = depth + lp.DistanceTo(onSide);
            var distanceFromStart = CutParsingHelperUtils.DistanceFromStart(lp, element.BP.StartPlaneForDistance);

            return new SeatCut(cutInfo)
            {
                Type = type,
                Position = position,
                CutPositionPlane = pos,
                LeftSidePlane = leftP,
                RightSidePlane = rightP,
                CutLenght = length,
                CutWidth = width,
                CutDepth = cutDepth,
                InsertionPoint = lp,
                DepthPoint = onSide + pos.Normal.Negate() * cutDepth,
                DistanceFromStart1 = distanceFromStart,
                DistanceFromStartByCenter = distanceFromStart,
                DistanceFromReferenceSide = lp.DistanceTo(ProjectionUtils.PointProjectionOnPlane(rightP, lp)),
                AngleDir = lDir,
                Angle = element.BP.Right.Normal.AngleTo(wDir),
                Bevel = 0d,
                RotationAngle = Math.PI / 2,
            };
        }

        public static bool IsLapElement(FamilyInstance e) => HasCommand(e, "lap");

        public static bool IsShoulderLapElement(FamilyInstance e) => HasCommand(e, "shoulder lap");

        private static bool HasCommand(Element e, string command)
        {
            try
            {
                return e != null && e.GetDetailCommandName().ToLower() == command;
            }
            catch { }

            return false;
        }
    }
}
