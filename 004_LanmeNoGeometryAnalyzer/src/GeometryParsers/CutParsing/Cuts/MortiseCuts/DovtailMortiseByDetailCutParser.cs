/*
 * A dovetail mortise detail (CNC command "dovetail mortise") on a member, as the dovetail mortise
 * cut into its side: the same detail that TenonFromDovetailMortiseDetailParser reads the joined
 * member's tenon from. The detail's length direction points out of the side the mortise opens to
 * (the tenon runs CNC Length into it), its normal along the dovetail's height (CNC Depth).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
    /// <summary>
    /// Turns a "dovetail mortise" detail into one DovetailMortise on the member. It is built by the
    /// static CreateDovtailMortiseFromElement, which the BTL parser also calls before it changes
    /// the angle.
    /// </summary>
    public class DovtailMortiseByDetailCutParser : ICutParser
    {
        private DocumentContainer _docH;

        public DovtailMortiseByDetailCutParser(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Gives a list with at most one mortise. An empty list comes back when the cut does not
        /// qualify, when building returns null, or when anything throws.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
        {
            try
            {
                if (IsPossibleDovtailMortiseCuts(beam, cut))
                {
                    // A cutting element that is not a FamilyInstance arrives here as null, and
                    // CreateDovtailMortiseFromElement then returns null.
                    var mortise = CreateDovtailMortiseFromElement(beam, cut.CuttingElement as FamilyInstance, cut);
                    if (mortise != null)
                        return new List<ICut>() { mortise };
                }
            }
            catch { }

            return new List<ICut>();
        }

        /// <summary>
        /// The side the mortise opens to is the side plane facing the detail's length direction; the
        /// mortise is placed where the detail's centre line meets it. Null when the detail has no
        /// length.
        /// </summary>
        public static DovetailMortise CreateDovtailMortiseFromElement(IParsedElement beamM, FamilyInstance detail, CutInfo cut)
        {
            try
            {
                if (beamM != null && detail != null)
                {
                    // The connector location gives a point on the detail's centre line, and the
                    // length direction points out of the opening side. Without both, and without a
                    // non-zero CNC Length, no mortise is built.
                    var point = detail.GetLocationPointByConnector();
                    var lengthDir = detail.GetDetailLengthDirection();
                    double length = detail.GetParameter_InstanceOrType("CNC Length").GetParameterValueAsDoubleNotNullable();

                    if (point != null && lengthDir != null && !DoubleUtilities.IsDoublesEqual(0, length))
                    {
                        // Of the member's side planes, the one whose normal lines up best with the
                        // length direction is the opening side. For example, with lengthDir
                        // (0,0,1) the dot products are 1 for the top, -1 for the bottom and 0 for
                        // the two sides, so the top plane is chosen.
                        var cutPositionPlane = beamM.BP.SidePlanes.OrderByDescending(p => p.Normal.DotProduct(lengthDir)).FirstOrDefault();
                        // A missing plane, or a normal that matches no named position, gives
                        // CutPosition.None, and the method then falls through to null.
                        var position = cutPositionPlane == null ? CutPosition.None : beamM.BP.FindPositionByNormal(cutPositionPlane.Normal);
                        if (position != CutPosition.None)
                        {
                            Plane leftSidePlane = null;
                            Plane rightSidePlane = null;
                            // The two side planes next to the opening side are filled in through
                            // the ref arguments. The right one later gives the offset.
                            beamM.BP.FindLeftRightSidePlanesForCutPossition(cutPositionPlane, ref leftSidePlane, ref rightSidePlane);

                            // Where the detail's unbounded centre line crosses the opening plane
                            // is the insertion point on the member's surface.
                            var insertionPoint = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(point, lengthDir), cutPositionPlane, true);
                            if (insertionPoint != null && leftSidePlane != null && rightSidePlane != null)
                            {
                                double depth = detail.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable();
                                double width = detail.GetParameter_InstanceOrType("CNC Width").GetParameterValueAsDoubleNotNullable();

                                // DepthPoint steps back from the insertion point against the
                                // length direction by CNC Length, which is into the member. CNC
                                // Length fills CutDepth, CutLength and Length, while CNC Depth
                                // fills Depth and CutLenght. Angle starts as a right angle.
                                var mortise = new DovetailMortise(cut)
                                {
                                    Type = CutType.DovetailMortise,
                                    Position = position,
                                    InsertionPoint = insertionPoint,
                                    DepthPoint = insertionPoint + lengthDir.Negate() * length,
                                    CutPositionPlane = cutPositionPlane,
                                    LeftSidePlane = leftSidePlane,
                                    RightSidePlane = rightSidePlane,
                                    DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(insertionPoint, beamM.BP.StartPlaneForDistance),
                                    CutDepth = length,
                                    CutLength = length,
                                    Length = length,
                                    Depth = depth,
                                    CutLenght = depth,
                                    Width = width,
                                    CutWidth = width,
                                    Cone = detail.GetParameter_InstanceOrType("CNC Cone").GetParameterValueAsDoubleNotNullable(),
                                    Rotation = detail.GetParameter_InstanceOrType("CNC Rotation").GetParameterValueAsDoubleNotNullable(),
                                    MiddlePlane = detail.GetParameter_InstanceOrType("CNC Center run").GetParameterValueAsDoubleNotNullable(),
                                    Angle = Math.PI / 2,
                                };
                                // Offset, CrossMeas and DistanceFromReferenceSide all take the
                                // same value: the distance from the insertion point to the right
                                // side plane.
                                mortise.Offset = mortise.CrossMeas = mortise.DistanceFromReferenceSide = insertionPoint.DistanceTo(rightSidePlane);

                                return mortise;
                            }
                        }
                    }
                }
            }
            catch { }

            return null;
        }

        public static bool IsPossibleDovtailMortiseCuts(IParsedElement beam, CutInfo cut)
        {
            try
            {
                // The cut must carry a cutting element, be typed DovetailMortise, and come from a
                // detail whose command is "dovetail mortise".
                return cut != null && cut.CuttingElement != null && cut.Type == CutType.DovetailMortise && IsDovtailMortiseElement(cut.CuttingElement as FamilyInstance);
            }
            catch { }

            return false;
        }

        public static bool IsDovtailMortiseElement(FamilyInstance e)
        {
            try
            {
                if (e != null)
                {
                    // The comparison ignores case. A null command name throws inside the try, so
                    // the method returns false.
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower() == "dovetail mortise";
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
