/*
 * A tenon detail (CNC command "tenon") on the end of a member, as the tenon left on that end: the
 * detail's connector is the middle of the tenon's shoulder, its normal the tenon's axis, CNC Length,
 * CNC Width and CNC Depth its size. Drill details nested in it give the peg holes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts
{
    public class TenonByDetailCutParser : ICutParser
    {
        ICutParser _drillByDetailParser;

        public TenonByDetailCutParser(ICutParser drillByDetailParser)
        {
            _drillByDetailParser = drillByDetailParser;
        }

        public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
        {
            try
            {
                if (IsPossibleRoundedTenonCuts(beam, cut))
                {
                    return CreateTenonWithDrills(beam, cut, _drillByDetailParser);
                }
            }
            catch { }

            return new List<ICut>();
        }

        /// <summary>
        /// The tenon the detail gives on the member, followed by the holes of the drill details nested
        /// in it (when a drill parser is given).
        /// </summary>
        public static List<ICut> CreateTenonWithDrills(IParsedElement beam, CutInfo cut, ICutParser drillByDetailParser)
        {
            var result = new List<ICut>();
            var detail = cut.CuttingElement as FamilyInstance;

            var tenon = CreateTenonFromElement(beam, detail, cut);
            if (tenon != null)
                result.Add(tenon);

            if (drillByDetailParser != null)
            {
                var drillsByDetail = DrillCutByDetailParser.ExtractDrillDetailsCuts(detail);
                if (!drillsByDetail.IsNullOrEmptyIList())
                {
                    foreach (var d in drillsByDetail)
                    {
                        result.AddRange(drillByDetailParser.Calculate(beam, d) ?? new List<ICut>());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The end the tenon stands on is the end plane its axis points out of, nearest the detail's
        /// point; the tenon's side planes are that end's side planes. Null when the detail has no
        /// length or none of the member's ends faces its axis.
        /// </summary>
        public static Tenon CreateTenonFromElement(IParsedElement beamM, FamilyInstance detail, CutInfo cut)
        {
            try
            {
                if (beamM != null && detail != null)
                {
                    var point = CutsByDetailsHelperUtils.GetLocationPointByConnector(detail);
                    var axis = CutsByDetailsHelperUtils.GetDetailNormalByPriority(detail)?.Normalize();
                    double length = detail.GetParameter_InstanceOrType("CNC Length").GetParameterValueAsDoubleNotNullable();

                    if (point != null && axis != null && !DoubleUtilities.IsDoublesEqual(0, length))
                    {
                        var endPlane = point.DistanceTo(beamM.BP.Left) < point.DistanceTo(beamM.BP.Right) ? beamM.BP.Left : beamM.BP.Right;
                        if (axis.DotProduct(endPlane.Normal) < 0)
                        {
                            // The normal of a detail placed on the end points into the member.
                            axis = axis.Negate();
                        }

                        var position = beamM.BP.FindPositionByNormal(endPlane.Normal);
                        if (position == CutPosition.Left || position == CutPosition.Right)
                        {
                            Plane leftSidePlane = null;
                            Plane rightSidePlane = null;
                            beamM.BP.FindLeftRightSidePlanesForCutPossition(endPlane, ref leftSidePlane, ref rightSidePlane);

                            if (leftSidePlane != null && rightSidePlane != null)
                            {
                                double depth = detail.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable();
                                var crossDir = rightSidePlane.Normal.CrossProduct(endPlane.Normal);

                                var tenon = new Tenon(cut)
                                {
                                    Type = CutType.RoundedTenon,
                                    Position = position,
                                    Orientation = position == CutPosition.Left ? VectorDirection.Left : VectorDirection.Right,
                                    Shape = CutsByDetailsHelperUtils.GetShapeFromCNCShapeParameter(detail),
                                    InsertionPoint = point,
                                    Point = point,
                                    PointOposite = point + axis * depth,
                                    DepthPoint = point + axis * depth,
                                    Depth = depth,
                                    CutDepth = depth,
                                    Length = length,
                                    CutLenght = length,
                                    Width = detail.GetParameter_InstanceOrType("CNC Width").GetParameterValueAsDoubleNotNullable(),
                                    Radius = detail.GetParameter_InstanceOrType("CNC Corner radius").GetParameterValueAsDoubleNotNullable(),
                                    Rotation = detail.GetParameter_InstanceOrType("CNC Rotation").GetParameterValueAsDoubleNotNullable(),
                                    DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(point, beamM.BP.StartPlaneForDistance),
                                    CutPositionPlane = endPlane,
                                    LeftSidePlane = leftSidePlane,
                                    RightSidePlane = rightSidePlane,
                                    // Angle: the axis' turn from square on the reference side;
                                    // Bevel: its tilt out of the reference side (both 90° for a straight tenon).
                                    Angle = AngleUtils.RecalculateAngle(axis.AngleOnPlaneTo(crossDir, rightSidePlane.Normal)),
                                    Bevel = AngleUtils.RecalculateAngle(axis.AngleOnPlaneTo(rightSidePlane.Normal, crossDir)),
                                };
                                tenon.CutWidth = tenon.Width;
                                tenon.CrossMeas = tenon.DistanceFromReferenceSide = point.DistanceTo(rightSidePlane);

                                return tenon;
                            }
                        }
                    }
                }
            }
            catch { }

            return null;
        }

        public static bool IsPossibleRoundedTenonCuts(IParsedElement beam, CutInfo cut)
        {
            try
            {
                return cut != null && cut.CuttingElement != null && cut.Type == CutType.RoundedTenon && IsRoundedTenon(cut.CuttingElement as FamilyInstance);
            }
            catch { }

            return false;
        }

        public static bool IsRoundedTenon(FamilyInstance e)
        {
            try
            {
                if (e != null)
                {
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower() == "tenon" && CutsByDetailsHelperUtils.GetShapeFromCNCShapeParameter(e) is CutTypes.TenonShape.Round or CutTypes.TenonShape.Rounded;
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
