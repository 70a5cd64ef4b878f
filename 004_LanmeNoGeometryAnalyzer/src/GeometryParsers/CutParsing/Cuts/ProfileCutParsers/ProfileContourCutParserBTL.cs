/*
 * Builds a profile contour cut from a CutInfo. It finds the host's bounding planes at the cut
 * position and at the opposite position, then picks a side plane from the first cut face's normal.
 * Cut-face edges lying on each of the two planes are projected onto the left plane, and the set
 * whose points lie farther in total from the side plane becomes the profile. The profile loop is
 * rebuilt from a chosen start point, and distances, depth, tool side and bounding planes are
 * filled in. Any failure along the way yields null, which Calculate turns into an empty list.
 */
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ProfileCutParsers
{
    public class ProfileContourCutParserBTL : ICutParser
    {
        /// <summary>
        /// Returns a one-element list when a contour was built, or an empty list when it was not or
        /// when an exception was swallowed.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
        {
            try
            {
                var results = new List<ICut>();
                var profileContourCut = CreateProfileContour(beam, cut);
                if (profileContourCut != null)
                    results.Add(profileContourCut);

                return results;
            }
            catch { }
            return new List<ICut>();
        }

        public ProfileContourCut CreateProfileContour(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var cutPosition = cut.Position;

                var cutPositionPlane = cut.HostSolidData.BP.GetBoundingPlaneByPosition(cutPosition);
                var oposisteCutPosition = CutInfo.GetOpositePosition(cutPosition);
                var oposisteCutPositionPlane = cut.HostSolidData.BP.GetBoundingPlaneByPosition(oposisteCutPosition);

                CutPosition sideCutPosition;
                var sidePlane = cut.HostSolidData.BP.FindPlaneBySmallestAngleToDirInRegardsOfRightPlane(cut.CutFaces[0].N, out sideCutPosition,
                    new List<CutPosition>()
                    {
                        cutPosition,
                        oposisteCutPosition,
                        CutPosition.Right,
                        CutPosition.Left,
                    });

                // A None side position ends the method with null.
                if (sideCutPosition != CutPosition.None)
                {
                    Autodesk.Revit.DB.Plane left = null;
                    Autodesk.Revit.DB.Plane rigth = null;
                    cut.HostSolidData.BP.FindLeftRightSidePlanesForCutPossition(sideCutPosition, ref left, ref rigth);
                    if (left is not null && rigth is not null)
                    {
                        // Edges are kept when they lie on the plane within the document's
                        // short-curve tolerance. Both edge sets are projected onto the left plane
                        // so they can be compared in the same plane.
                        var curve1List = left.Project(GetCurvesOnPlane(cut.CutFaces, cutPositionPlane, beamM.Doc.Application.ShortCurveTolerance));
                        var curve2List = left.Project(GetCurvesOnPlane(cut.CutFaces, oposisteCutPositionPlane, beamM.Doc.Application.ShortCurveTolerance));

                        // If either plane has no edges, no contour is built and null is returned.
                        if (!CollectionUtils.IsNullOrEmptyIList(curve1List) && !CollectionUtils.IsNullOrEmptyIList(curve2List))
                        {
                            var finalCutPosition = cut.HostSolidData.BP.FindPositionByNormal(left.Normal);
                            var finalOposilteCutPosition = CutInfo.GetOpositePosition(finalCutPosition);

                            double cutSideDepth = 0.0;

                            // Summed distances to the side plane decide which side wins. Example:
                            // sums of 5.0 and 3.0 pick the curve1 side, and equal sums also pick
                            // curve1.
                            var curve1Points = left.Project(CurveUtils.GetAllPointsOfCurves(curve1List, true));
                            curve1Points.ForEach(p => cutSideDepth += p.DistanceTo(sidePlane));

                            double cutSideOpDepth = 0.0;
                            var curve2Points = left.Project(CurveUtils.GetAllPointsOfCurves(curve2List, true));
                            curve2Points.ForEach(p => cutSideOpDepth += p.DistanceTo(sidePlane));

                            var orderingPointsTmp = cutSideDepth.IsDoubleEqual(cutSideOpDepth) || cutSideDepth > cutSideOpDepth 
                                ? curve1Points
                                : curve2Points;

                            var profileCurves = cutSideDepth.IsDoubleEqual(cutSideOpDepth) || cutSideDepth > cutSideOpDepth 
                                ? curve1List
                                : curve2List;

                            var res = new ProfileContourCut();
                            res.CutData = cut;
                            res.Position = finalCutPosition;
                            res.Type = CutType.ProfileCotour;
                            res.GoesThrough = CutInfo.CheckIfCutGoesThrough(cut, false);

                            // After ordering by the negated start-plane normal, the first point
                            // sets DistanceFromStart1 and is where the contour loop starts.
                            orderingPointsTmp = orderingPointsTmp.OrderPoints(beamM.BP.StartPlaneForDistance.Normal.Negate()).ToList();
                            res.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(orderingPointsTmp[0], beamM.BP.StartPlaneForDistance);
                            // Finds the curve with an endpoint at that point within 0.0001, and
                            // reverses it if the match was its end so that FindContourLoop starts
                            // from the chosen point.
                            var curve = CurveUtils.GetCurveByEndPointEqualToPoint(profileCurves, orderingPointsTmp[0], 0.0001);
                            if (!curve.GetEndPoint(0).ArePointsEqual(orderingPointsTmp[0]))
                                curve = curve.CreateReversed();
                            profileCurves = CurvesAnalyzer.FindContourLoop(curve, profileCurves).ToList();
                            res.ProfileCurves = profileCurves;

                            // Depth is the distance between the cut-position plane and its
                            // opposite plane, not the measured profile depth.
                            res.CutDepth = cutPositionPlane.DistanceTo(oposisteCutPositionPlane);

                            // Reordering by the side-plane normal makes the first point the
                            // reference for DistanceFromReferenceSide.
                            orderingPointsTmp = orderingPointsTmp.OrderPoints(sidePlane.Normal).ToList();
                            res.DistanceFromReferenceSide = orderingPointsTmp[0].DistanceTo(sidePlane);

                            res.XDistancePlane = beamM.BP.StartPlaneForDistance;
                            res.YDistancePlane = sidePlane;
                            // Orientation defaults to Positive and becomes Negative when the right
                            // plane for the final position has the same normal as the side plane.
                            res.ToolSideOrientation = VectorDirection.Positive;
                            Autodesk.Revit.DB.Plane leftPlane = null;
                            Autodesk.Revit.DB.Plane rigthPlane = null;
                            cut.HostSolidData.BP.FindLeftRightSidePlanesForCutPossition(finalCutPosition, ref leftPlane, ref rigthPlane);
                            if (rigthPlane.Normal.AreEqual(sidePlane.Normal))
                                res.ToolSideOrientation = VectorDirection.Negative;

                            // Combines the beam's left, right and top planes, the side plane, and
                            // the host planes at the final position and at its opposite.
                            res.BP = new BoundingPlanes(beamM.BP.Left, beamM.BP.Right, beamM.BP.Top,
                                                        sidePlane, cut.HostSolidData.BP.GetBoundingPlaneByPosition(finalCutPosition),
                                                        cut.HostSolidData.BP.GetBoundingPlaneByPosition(finalOposilteCutPosition));

                            return res;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and the method returns null, like any branch where a required
                // plane or edge set is missing.
                System.Diagnostics.Trace.TraceError("Profile contour could not be created: " + ex);
            }
            return null;
        }

        private List<Curve> GetCurvesOnPlane(List<FaceInfo> cutFaces, Autodesk.Revit.DB.Plane plane, double tolerance)
        {
            var edgesOnPlane = new List<Curve>();
            try
            {
                // Any exception is swallowed, and the edges collected up to that point are
                // returned.
                foreach (var face in cutFaces)
                {
                    foreach (var edge in face.EdgesAllAsCurves)
                    {
                        if (plane.IsOnPlane(edge, tolerance))
                            edgesOnPlane.Add(edge);
                    }
                }
            }
            catch { }
            return edgesOnPlane;
        }
    }
}
