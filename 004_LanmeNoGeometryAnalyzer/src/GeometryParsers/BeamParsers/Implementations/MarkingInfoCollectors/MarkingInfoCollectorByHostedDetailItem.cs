/*
 * Finds position markings on a beam from the family instances hosted on it whose type has a "CNC
 * Command" parameter equal to "position mark", ignoring case. Each item's location point selects
 * the beam side plane it lies on, and that plane's normal gives the cut position. A band of width
 * b is then built across that face, running between the left and right side planes, and stored as
 * a loop of four edges with curves sorted by direction. An item that fails any step, or throws,
 * yields no marking, so the result holds only the items that could be fully placed.
 */
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors
{
    /// <summary>
    /// Markings are found by the position of hosted detail items located on or is near beam
    /// </summary>
    public class MarkingInfoCollectorByHostedDetailItem : IMarkingInfoCollector
    {
        public List<MarkingInfo> CalculateBeamMarkings(IParsedBeam beamM)
        {
            var markings = new List<MarkingInfo>();

            // Collects the elements hosted by the beam, matched through each element's host; a
            // null or empty result leaves the marking list empty.
            var hostedDetailItems = beamM.E.GetHostedElements(element => element.GetHostElement(), true, true);
            if (!hostedDetailItems.IsNullOrEmptyIList())
            {

                // Remove all others then

                hostedDetailItems.RemoveAll((x) => !IsMarkingDetailElement(x));

                // The filter can remove every item, so the list is checked again before the loop.
                if (!hostedDetailItems.IsNullOrEmptyIList())
                {

                    foreach (var markingDetailElement in hostedDetailItems)
                    {
                        // CalculateInfo returns null for any item it cannot place, and such items
                        // are skipped.
                        var markInfo = CalculateInfo(beamM, markingDetailElement);

                        if (markInfo != null)
                        {
                            markings.Add(markInfo);
                        }
                    }
                }

            }
            return markings;
        }

        /// <summary>
        /// Builds one marking from a detail item: location point, then containing side plane, then
        /// position, width, bounding side planes, and finally the band geometry; null is returned
        /// at the first step that finds nothing.
        /// </summary>
        private MarkingInfo CalculateInfo(IParsedBeam parsedBeam, Element e)
        {
            try
            {
                var location = e.GetLocationPointPoint();
                if (location != null)
                {
                    // Find plane of given marking location
                    var locPlane = parsedBeam.BP.SidePlanes.Find((x) => x.IsPointOnPlane(location));
                    // Only items lying on one of the beam's side planes are used; Find takes the
                    // first plane that contains the point.
                    if (locPlane != null)
                    {

                        // Orient the location based on plane
                        var position = parsedBeam.BP.FindPositionByNormal(locPlane.Normal);

                        // No marking is built when there is no position or when the position is
                        // Left or Right.
                        if (position != CutPosition.None
                            && position != CutPosition.Left && position != CutPosition.Right)
                        {

                            // Calculate beam width
                            var b = e.GetBeam_b_true();
                            // A zero width would give band edges of zero length, so such items are
                            // skipped.
                            if(!b.IsDoublesEqual(0))
                            {
                                // Left - Right Side Planes
                                Plane leftSidePlane = null;
                                Plane rightSidePlane = null;
                                // The left and right planes are the two side planes that bound the
                                // face at this position; they clip the lines built below.
                                parsedBeam.BP.FindLeftRightSidePlanesForCutPossition(position, ref leftSidePlane, ref rightSidePlane);

                                // The cast holds for items passed by IsMarkingDetailElement, which
                                // admits only FamilyInstance; any other element throws, and the
                                // catch turns that into null.
                                var upDir = (e as FamilyInstance).FacingOrientation;
                                // A quarter turn of the facing direction about the face normal
                                // gives the in-face direction across it; for a normal along Z and
                                // upDir along X, leftRightDir lies along Y.
                                var leftRightDir = Transform.CreateRotation(locPlane.Normal, Math.PI / 2).OfVector(upDir);

                                // Vertical line at location point
                                var verticalLine = LineUtils.NewLineUnbound(location, upDir);

                                // Find points of where this vertical line crossing left and right planes
                                var leftPoint = verticalLine.CurvePlaneIntersection(leftSidePlane, true);
                                var rightPoint = verticalLine.CurvePlaneIntersection(rightSidePlane, true);
                                // A side plane parallel to the vertical line gives no
                                // intersection, and then no marking is made.
                                if (leftPoint != null && rightPoint != null)
                                {
                                    // This is needed to get length of line
                                    verticalLine = LineUtils.NewLineBound(leftPoint, rightPoint);

                                    // Centre line of length b through the location; for b = 0.5 it
                                    // runs 0.25 to each side along leftRightDir.
                                    var centerParallelCurve = LineUtils.NewLineBound(location + leftRightDir.Negate() * b / 2, location + leftRightDir * b / 2);

                                    // Shifting the clipped vertical segment by half the width to
                                    // each side gives the two long edges of the band.
                                    var topParallelCurve = LineUtils.NewLineBound(leftPoint + leftRightDir.Negate() * b / 2, rightPoint + leftRightDir.Negate() * b / 2);
                                    var bottomParallelCurve = LineUtils.NewLineBound(leftPoint + leftRightDir * b / 2, rightPoint + leftRightDir * b / 2);

                                    var topLeftPoint = topParallelCurve.CurvePlaneIntersection(leftSidePlane, true);
                                    var topRightPoint = topParallelCurve.CurvePlaneIntersection(rightSidePlane, true);
                                    // Each shifted edge is intersected with the left and right
                                    // planes and rebuilt from those points, so that its ends lie
                                    // on the planes.
                                    topParallelCurve = LineUtils.NewLineBound(topLeftPoint, topRightPoint);

                                    var bottomLeftPoint = bottomParallelCurve.CurvePlaneIntersection(leftSidePlane, true);
                                    var bottomRightPoint = bottomParallelCurve.CurvePlaneIntersection(rightSidePlane, true);
                                    bottomParallelCurve = LineUtils.NewLineBound(bottomLeftPoint, bottomRightPoint);

                                    // Each side edge joins the two band-edge ends that lie on the
                                    // same side plane, which closes the loop.
                                    var leftSideCurve = LineUtils.NewLineBound(topRightPoint, bottomRightPoint);
                                    var rightSideCurve = LineUtils.NewLineBound(topLeftPoint, bottomLeftPoint);
                              

                                    // Top, side, bottom, side is the order of a closed walk around
                                    // the band.
                                    List<Curve> visibleFaceBoundaryCurveArray = new List<Curve>() { topParallelCurve, leftSideCurve, bottomParallelCurve, rightSideCurve };

                                    // Loop edges perpendicular to the beam's lc line are ordered
                                    // along the normal of the Right plane.
                                    var allCurvesPerpedicularToLc = visibleFaceBoundaryCurveArray.FindAll(x => x.IsLinesPerpendicular(parsedBeam.LC_by_Solids));
                                    allCurvesPerpedicularToLc = allCurvesPerpedicularToLc.OrderCurvesByDirection(parsedBeam.BP.Right.Normal, false);

                                    // Loop edges parallel to the lc line, within a tolerance of
                                    // 0.01, are ordered along the FenceSide normal.
                                    var allCurvesParallelToLc = visibleFaceBoundaryCurveArray.FindAll(x => x.AreParallel(parsedBeam.LC_by_Solids, 0.01));
                                    allCurvesParallelToLc = allCurvesParallelToLc.OrderCurvesByDirection(parsedBeam.BP.FenceSide.Normal, false);

                                    return new MarkingInfo()
                                    {
                                        MarkType = MarkingInfoType.Dummy,
                                        MarkingDetailElement = e,
                                        Point = location,
                                        Position = position,
                                        Loop = visibleFaceBoundaryCurveArray,
                                        PerpedicularCurvesToLc = allCurvesPerpedicularToLc,
                                        PerpedicularCurvesToLcFullWidth = allCurvesPerpedicularToLc,
                                        CenterParallelCurve = centerParallelCurve,
                                        ParallelCurvesToLc = allCurvesParallelToLc,
                                        CenterCurvePerpedicularToLc = verticalLine
                                    };
                                }
                            }
                        }
                    }
                }
            }
            catch 
            {
            }

            // Reached after any failed check, and after any exception, because the catch swallows
            // it.
            return null;
        }

        /// <summary>
        /// Returns true only for a FamilyInstance whose type parameter "CNC Command" lowercases to
        /// "position mark"; a missing parameter or any other exception gives false.
        /// </summary>
        public static bool IsMarkingDetailElement(Element e)
        {
            try
            {
                if (e is FamilyInstance && (e as FamilyInstance).Symbol.GetParameterValueString("CNC Command").ToLower() == "position mark" )
                {
                    return true;
                }
            }
            catch
            {

            }
            return false;
        }
    }
}
