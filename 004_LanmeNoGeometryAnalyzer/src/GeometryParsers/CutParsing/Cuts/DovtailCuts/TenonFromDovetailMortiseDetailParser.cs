/*
 * Derives a dovetail tenon operation on a beam from a family instance recognised as a dovetail
 * mortise detail. Calculate checks the cutting element, picks an orientation from the cut's side
 * and passes the work to CreateDovtailTenonFromElement. That method finds the beam face the detail
 * points into, projects the detail's start onto it and fills the tenon from the element's CNC
 * parameters. IsPossibleDovtailMortiseTenonCuts is a separate check that also requires the cut to
 * be typed as a dovetail mortise tenon.
 */
using System;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DovtailCuts
{
    public class TenonFromDovetailMortiseDetailParser : ICutParser
    {
        public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
        {
            try
            {
                //tenons per cut
                List<ICut> tenonCuts = new List<ICut>();

                //2x check for prev. used element in other system (dovetail tenon)
                if (cut.CuttingElement != null && DovtailMortiseByDetailCutParser.IsDovtailMortiseElement(cut.CuttingElement as FamilyInstance))
                {
                    // A Left cut gets Negative orientation and any other side Positive. A null
                    // result is skipped, so the list holds zero or one tenon; a null cut fails on
                    // the check above and ends in the empty list.
                    var tenonTmp = CreateDovtailTenonFromElement(beam, (cut.CuttingElement as FamilyInstance), cut.Position == CutPosition.Left ? VectorDirection.Negative : VectorDirection.Positive);
                    if (tenonTmp != null)
                        tenonCuts.Add(tenonTmp);
                }

                return tenonCuts;
            }
            catch { }
            return new List<ICut>();
        }

        /// <summary>
        /// Returns null if either argument is null, the connector gives no point, no beam plane or
        /// side is found, either side plane is missing, or anything throws.
        /// </summary>
        public static TenonFromDovetailMortiseDetail CreateDovtailTenonFromElement(IParsedElement beamM, FamilyInstance tenon, VectorDirection orientation)
        {
            try
            {

                if (beamM != null && tenon != null)
                {
                    var startPoint = tenon.GetLocationPointByConnector();
                    if (startPoint != null)
                    {
                        var detailLengthDirection = tenon.GetDetailLengthDirection();
                        var detailWidthDirection = tenon.GetDetailWidthDirection();
                        var detailNormal = tenon.GetDetailNormalByPriority();

                        CutPosition posBeam;
                        // The beam plane facing the reverse of the detail's length direction is
                        // the face the tenon enters. posBeam reports which side that is, and the
                        // tenon's Position is set to the opposite side.
                        Plane beamNlPlane = beamM.BP.FindPlaneBySmallestAngleToDirInRegardsOfRightPlane(detailLengthDirection.Negate(), out posBeam);
                        if (CutPosition.None != posBeam && beamNlPlane != null)
                        {
                            Plane planeL = null, planeR = null;
                            beamM.BP.FindLeftRightSidePlanesForCutPossition(beamNlPlane, ref planeL, ref planeR);

                            if (planeL != null && planeR != null)
                            {
                                var lengthCut = tenon.GetParameter_InstanceOrType("CNC Length").GetParameterValueAsDoubleNotNullable();
                                var depthCut = tenon.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable();
                                // The detail start is moved along its length direction onto that
                                // beam plane. From there the insertion point sits half the CNC
                                // Length in and the far point the full length: a length of 120
                                // puts them 60 and 120 along.
                                var startPointOnPlane = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(startPoint, detailLengthDirection), beamNlPlane, true);

                                // startPoint is reassigned here, so DistanceFromStart1,
                                // PointOposite and CrossMeas below all use the mid-length point,
                                // not the connector point.
                                startPoint= startPointOnPlane + detailLengthDirection * (lengthCut/2);
                                var insertPointOposite = startPointOnPlane + detailLengthDirection * lengthCut;
                                // Offset is the distance from the far point to the beam plane
                                // whose normal is the reverse of the entry plane's.
                                var planeOposite = beamM.BP.FindPlaneByNormal(beamNlPlane.Normal.Negate(), false);

                                // PointOposite lies CNC Depth along the detail normal from the
                                // insertion point, CrossMeas is the perpendicular distance from
                                // the insertion point to the right-hand plane, and Angle is fixed
                                // at 90°.
                                return new TenonFromDovetailMortiseDetail()
                                {
                                    Orientation = orientation,
                                    InsertionPoint = startPoint,
                                    PointOposite = startPoint + detailNormal * depthCut,
                                    DistanceFromStart1 = startPoint.DistanceTo(beamM.BP.StartPlaneForDistance),
                                    Angle = 90.ToRadians(),
                                    Position = CutInfo.GetOpositePosition(posBeam),
                                    CutLength = lengthCut,
                                    Offset = insertPointOposite.DistanceTo(planeOposite),
                                    Rotation = tenon.GetParameter_InstanceOrType("CNC Rotation").GetParameterValueAsDoubleNotNullable(),
                                    Width = tenon.GetParameter_InstanceOrType("CNC Width").GetParameterValueAsDoubleNotNullable(),
                                    Cone = tenon.GetParameter_InstanceOrType("CNC Cone").GetParameterValueAsDoubleNotNullable(),
                                    Depth = depthCut,
                                    CrossMeas = startPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(planeR, startPoint)),
                                    MiddlePlane= tenon.GetParameter_InstanceOrType("CNC Center run").GetParameterValueAsDoubleNotNullable()
                                };
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }


        /// <summary>
        /// True only for a non-null cut whose cutting element is a dovetail mortise detail and
        /// whose Type is DovetailMortiseTenon; an exception gives false.
        /// </summary>
        public static bool IsPossibleDovtailMortiseTenonCuts(IParsedElement beam, CutInfo cut)
        {
            try
            {
                if (cut != null && cut.CuttingElement != null && DovtailMortiseByDetailCutParser.IsDovtailMortiseElement(cut.CuttingElement as FamilyInstance) && cut.Type == CutType.DovetailMortiseTenon)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

    }
}
