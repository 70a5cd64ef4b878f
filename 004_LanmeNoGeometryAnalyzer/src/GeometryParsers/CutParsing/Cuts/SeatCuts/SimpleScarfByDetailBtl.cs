/*
 * A simple scarf placed by a detail family whose "CNC Command" is "simplescarf" (the same detail
 * the Hundegger chain reads as a brace shoulder). The detail's point sits on the beam end it
 * machines, on the reference side its normal points out of. Sizes come from "CNC Length",
 * "CNC Depth" (reference side) and "CNC Depth Opposite" (opposite side).
 */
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
    public class SimpleScarfByDetailBtl : ICutParser
    {
        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var detail = cut?.CuttingElement as FamilyInstance;
                // The length is read before the command check, so it is read for every cutting
                // element that reaches this parser.
                double length = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Length"));
                var lp = detail.GetLocationPointByConnector();
                // A scarf needs the "simplescarf" command, a positive length and a connector point
                // inside the beam within the 0.017 tolerance. Failing any of these returns the
                // empty list.
                if (IsSimpleScarfByDetail(detail) && length > 0 && lp != null && beamM.BP.IsPointInside(lp, true, 0.017))
                {
                    // Picks the side plane whose normal lies closest to the detail's normal. That
                    // plane is the side the scarf is measured on.
                    var pos = beamM.BP.FindSidePlaneBySmallestAngleToDir(detail.GetDetailNormalByPriority(), beamM.BP.Right.Normal);
                    // When no plane is found, a null normal is passed on. Only a position other
                    // than None goes on to build a scarf.
                    var position = beamM.BP.FindPositionByNormal(pos?.Normal);
                    if (position != CutPosition.None)
                    {
                        // Orientation is Left when the point is no farther from the start plane
                        // than from the end plane, and a tie also counts as Left. For example, at
                        // 300 from the start and 3700 from the end, the result is Left.
                        var distanceFromStart = CutParsingHelperUtils.DistanceFromStart(lp, beamM.BP.StartPlaneForDistance);
                        // CutDepth and DepthByOppositeSide are copied from their parameters as
                        // read; unlike the length, neither is checked for being positive.
                        var scarf = new SimpleScarf(cut)
                        {
                            Type = CutType.SimpleScarf,
                            Position = position,
                            CutPositionPlane = pos,
                            Orientation = distanceFromStart <= lp.DistanceTo(beamM.BP.EndPlaneForDistance.PointProjectionOnPlane(lp)) ? VectorDirection.Left : VectorDirection.Right,
                            InsertionPoint = lp,
                            DistanceFromStart1 = distanceFromStart,
                            CutLenght = length,
                            CutDepth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Depth")),
                            DepthByOppositeSide = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Depth Opposite")),
                        };
                        return new List<ICut> { scarf };
                    }
                }
            }
            catch { }

            return new List<ICut>();
        }

        public static bool IsSimpleScarfByDetail(FamilyInstance e)
        {
            try
            {
                // The command is compared in lower case, so "SimpleScarf" also matches. An
                // exception while reading it counts as no match.
                return e != null && e.GetDetailCommandName().ToLower() == "simplescarf";
            }
            catch { }

            return false;
        }
    }
}
