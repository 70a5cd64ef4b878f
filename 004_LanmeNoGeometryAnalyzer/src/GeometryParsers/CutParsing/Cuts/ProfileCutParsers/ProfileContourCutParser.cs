/*
 * Builds a profile contour cut from the faces of a cut in a host solid. CreateProfileContour picks
 * a working side by priority and takes the host's bounding planes on that side and its opposite.
 * It gathers the cut-face edges lying on each plane and checks that both contours are connected
 * and span the same length along the beam. A single-face cut that is flat on one side is handed to
 * the injected alongside parser. Otherwise the deeper side's curves are ordered into a loop from
 * the start-most point, and the distances, reference planes and tool side are recorded. Calculate
 * wraps the result in a list and returns an empty one on any failure.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ProfileCutParsers
{
    public class ProfileContourCutParser : ICutParser
    {
        /// <summary>
        /// Used only for the single-face case below; its first result replaces the profile contour
        /// entirely.
        /// </summary>
        private ICutParser _alongsideCutParser;

        public ProfileContourCutParser(ICutParser alongsideCutParser)
        {
            _alongsideCutParser = alongsideCutParser;
        }

        /// <summary>
        /// Returns zero or one cut; exceptions give an empty list.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
        {
            try
            {
                var profileContourCuts = new List<ICut>();
                var profileContourCut = CreateProfileContour(beam, cut);
                if (profileContourCut != null)
                {
                    profileContourCuts.Add(profileContourCut);
                }
                return profileContourCuts;
            }
            catch
            {
            }
            return new List<ICut>();
        }

        public ICut CreateProfileContour(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                // Define cuts position
                var currentCutPosition = cut.Position;
                var currentCutPosOp = CutInfo.GetOpositePosition(currentCutPosition);

                // Define cuts position
                currentCutPosition = DefineCutSideByPriority(currentCutPosition, currentCutPosOp);
                currentCutPosOp = CutInfo.GetOpositePosition(currentCutPosition);

                // Get cut document planes
                var plane1 = cut.HostSolidData.BP.GetBoundingPlaneByPosition(currentCutPosition);
                var plane2 = cut.HostSolidData.BP.GetBoundingPlaneByPosition(currentCutPosOp);
                // Get beam document side planes
                Plane sideLeft = null;
                Plane sideRight = null;
                // sideLeft is used later to flatten points for length measurement, and sideRight
                // is the reference for DistanceFromReferenceSide.
                beamM.BP.FindLeftRightSidePlanesForCutPossition(plane1, ref sideLeft, ref sideRight);

                CutPosition cutSide;
                Plane flippedPlane;
                // Fence-side cuts keep their own position and bounding plane. Other cuts pick
                // among the four listed positions using the first cut face's normal, so CutFaces
                // must hold at least one face.
                if (cut.Position == CutPosition.FenceSide || cut.Position == CutPosition.FenceOpSide)
                {
                    cutSide = cut.Position;
                    flippedPlane = cut.HostSolidData.BP.GetBoundingPlaneByPosition(cut.Position);
                }
                else
                {
                    flippedPlane = cut.HostSolidData.BP.FindPlaneBySmallestAngleToDirInRegardsOfRightPlane(cut.CutFaces[0].N,
                        out cutSide, new List<CutPosition>() { currentCutPosition, currentCutPosOp, CutPosition.Right, CutPosition.Left }, true);
                }

                if (cutSide != CutPosition.None && plane1 != null && plane2 != null)
                {
                    // Edges found on plane2 are projected onto plane1 as well, so both contours
                    // are compared in the same plane.
                    var contourCutSide = plane1.Project(GetCurvesOnPlane(cut.CutFaces, plane1, beamM.Doc.Application.ShortCurveTolerance));
                    var contourCutOpSide = plane1.Project(GetCurvesOnPlane(cut.CutFaces, plane2, beamM.Doc.Application.ShortCurveTolerance));

                    if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(contourCutSide) && contourCutSide.AreConnected() &&
                        !LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(contourCutOpSide) && contourCutOpSide.AreConnected())
                    {
                        var contourCutSidePoints = plane1.
                                Project(CurveUtils.GetAllPointsOfCurves(contourCutSide, true));
                        var contourCutOpSidePoints = plane1.
                                Project(CurveUtils.GetAllPointsOfCurves(contourCutOpSide, true));

                        // Projecting onto the left side plane and ordering along the negated
                        // start-plane normal puts the first and last points at the two ends along
                        // the beam, so the distance between them is each contour's span.
                        var xyCutSidePoints = sideLeft.Project(contourCutSidePoints);
                        var xyCopSidePoints = sideLeft.Project(contourCutOpSidePoints);

                        xyCutSidePoints = xyCutSidePoints.OrderPoints(beamM.BP.StartPlaneForDistance.Normal.Negate());
                        xyCopSidePoints = xyCopSidePoints.OrderPoints(beamM.BP.StartPlaneForDistance.Normal.Negate());

                        var distSetC = xyCutSidePoints[0].DistanceTo(xyCutSidePoints.LastOrDefault());
                        var distSetCop = xyCopSidePoints[0].DistanceTo(xyCopSidePoints.LastOrDefault());

                        // The two contours must span the same length within a fixed tolerance;
                        // otherwise no cut is produced.
                        if (LanmeNo.Utilities.DoubleUtilities.IsDoublesEqualWithTolerance(distSetC, distSetCop, 0.016404199475065617))
                        {
                            // A side's depth is the sum of its points' distances to flippedPlane,
                            // used only to compare the two sides. For example, points at 0, 0.1
                            // and 0.1 sum to 0.2.
                            double cutSideDepth = 0;
                            contourCutSidePoints.ForEach(p => cutSideDepth += p.DistanceTo(flippedPlane));

                            double cutSideOpDepth = 0;
                            contourCutOpSidePoints.ForEach(p => cutSideOpDepth += p.DistanceTo(flippedPlane));

                            // Try alongside
                            if (cut.CutFaces.Count == 1 && cut.CutFaces[0].N.GetSmallestAngle(beamM.BP.Left.Normal).IsAngle90() &&
                                !cut.CutFaces[0].N.GetSmallestAngle(plane1.Normal).IsAngle90())
                            {
                                if (cutSideDepth.IsDoubleEqual(0) || cutSideOpDepth.IsDoubleEqual(0))
                                {
                                    // Alongside
                                    var alongCutInfo = new CutInfo();
                                    alongCutInfo.MainFace = cut.CutFaces[0];
                                    alongCutInfo.Position = cutSide;
                                    alongCutInfo.CutFaces = new List<FaceInfo>() { cut.CutFaces[0] };
                                    alongCutInfo.Type = CutType.AlongSideCut;
                                    
                                    var alongCuts = _alongsideCutParser.Calculate(beamM, alongCutInfo);
                                    if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(alongCuts))
                                    {
                                        return alongCuts[0];
                                    }
                                }
                            }

                            // Create Profile Contour
                            var points = (cutSideDepth.IsDoubleEqual(cutSideOpDepth) || cutSideDepth > cutSideOpDepth) ? contourCutSidePoints : contourCutOpSidePoints;
                            var curves = (cutSideDepth.IsDoubleEqual(cutSideOpDepth) || cutSideDepth > cutSideOpDepth) ? contourCutSide : contourCutOpSide;

                            var profileContourCutInfo = new ProfileContourCut();

                            profileContourCutInfo.CutData = cut;
                            profileContourCutInfo.Position = currentCutPosition;
                            profileContourCutInfo.Type = CutType.ProfileCotour;
                            profileContourCutInfo.GoesThrough = CutInfo.CheckIfCutGoesThrough(cut);
                            // Depth is the full distance between the two bounding planes, not the
                            // summed point depth used above.
                            profileContourCutInfo.CutDepth = plane1.DistanceTo(plane2);

                            // After ordering, points[0] is the start-most point; it anchors the
                            // start distance, the reference-side distance and the start of the
                            // curve loop.
                            points = points.OrderPoints(beamM.BP.StartPlaneForDistance.Normal.Negate());
                            profileContourCutInfo.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(points[0],
                                beamM.BP.StartPlaneForDistance);
                            profileContourCutInfo.DistanceFromReferenceSide = points[0].DistanceTo(sideRight);

                            // With no curve ending at the start point, no cut is returned.
                            var profileCrossCurve = curves.GetCurveByEndPointEqualToPoint(points[0]);
                            if (profileCrossCurve != null)
                            {
                                var profileContourCurves = CurvesAnalyzer.FindContourLoop(profileCrossCurve, curves);
                                // If the loop from this curve misses some curves, the curve is
                                // reversed so that it starts at points[0] and the loop is rebuilt.
                                // The rebuilt loop is used even if it is still incomplete.
                                if (profileContourCurves.Count != curves.Count)
                                {
                                    if (!profileCrossCurve.GetEndPoint(0).ArePointsEqual(points[0]))
                                    {
                                        profileCrossCurve = profileCrossCurve.CreateReversed();
                                    }
                                    profileContourCutInfo.ProfileCurves = CurvesAnalyzer.FindContourLoop(profileCrossCurve, curves);
                                }
                                else
                                {
                                    profileContourCutInfo.ProfileCurves = profileContourCurves;
                                }

                                profileContourCutInfo.XDistancePlane = beamM.BP.StartPlaneForDistance;
                                profileContourCutInfo.YDistancePlane = flippedPlane;
                                profileContourCutInfo.ZDistancePlane = plane1;
                                // The tool side is Left by default and becomes Right when the
                                // right side plane for plane1, taken from the host solid's BP
                                // rather than the beam's, has the same normal as flippedPlane.
                                profileContourCutInfo.ToolSideOrientation = VectorDirection.Left;

                                Plane sl = null;
                                Plane sr = null;
                                cut.HostSolidData.BP.FindLeftRightSidePlanesForCutPossition(plane1, ref sl, ref sr);
                                if (sr.Normal.AreEqual(flippedPlane.Normal))
                                {
                                    profileContourCutInfo.ToolSideOrientation = VectorDirection.Right;
                                }

                                return profileContourCutInfo;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is traced and null is returned, which Calculate turns into an empty
                // list.
                System.Diagnostics.Trace.TraceError("Profile contour could not be created: " + ex);
            }
            return null;
        }

        /// <summary>
        /// TopSide with opposite TableSide becomes TableSide, and FenceSide or FenceOpSide also
        /// becomes TableSide. Every other position is returned unchanged.
        /// </summary>
        private CutPosition DefineCutSideByPriority(CutPosition currentCutPos, CutPosition currentCutPosOp)
        {
            CutPosition cutPosition = currentCutPos;
            if (currentCutPos == CutPosition.TopSide &&
                currentCutPosOp == CutPosition.TableSide)
            {
                cutPosition = currentCutPosOp;
            }
            else if (currentCutPos == CutPosition.FenceSide ||
                currentCutPos == CutPosition.FenceOpSide)
            {
                cutPosition = CutPosition.TableSide;
            }
            return cutPosition;
        }
        /// <summary>
        /// Collects every edge of every face that lies on the plane within the given tolerance,
        /// which callers take from the document's short-curve tolerance. An exception returns
        /// whatever was gathered before it.
        /// </summary>
        private List<Curve> GetCurvesOnPlane(List<FaceInfo> cutFaces, Plane plane, double tolerance)
        {
            var contourCurves = new List<Curve>();
            try
            {
                foreach (var face in cutFaces)
                {
                    foreach (var curve in face.EdgesAllAsCurves)
                    {
                        if (plane.IsOnPlane(curve, tolerance))
                        {
                            contourCurves.Add(curve);
                        }
                    }
                }
            }
            catch { }
            return contourCurves;
        }
    }
}
