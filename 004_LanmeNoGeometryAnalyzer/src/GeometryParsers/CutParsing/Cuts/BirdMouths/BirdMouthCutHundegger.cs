using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths
{
    /// <summary>
    /// Bird mouths as Hundegger takes them: a right-angled notch whose seat (the face lying most
    /// level) gives the roof pitch and the purlin width, with the depth of the notch's inner corner
    /// and the side its plumb face is on.
    /// </summary>
    public class BirdMouthCutHundegger : ICutParser
    {
        /// <summary>
        /// Whether the cut position is recalculated from the sides the cut faces touch. Off for bird
        /// mouths on an edge, whose position comes from the predicate.
        /// </summary>
        public bool CorrectPosition { get; set; } = true;

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var operationList = new List<ICut>();

                foreach (var birdMouth in CalculateBirdMouths(beamM, cut, CorrectPosition))
                {
                    // the machine's bird mouth has the plumb face square to the seat
                    if (!DoubleUtilities.IsDoublesEqual(birdMouth.Inclination1 + birdMouth.Inclination2, Math.PI / 2))
                    {
                        continue;
                    }

                    var faces = birdMouth.CutData.CutFaces;

                    // the seat lies on the plate or purlin: the face whose normal is nearest to the vertical
                    var seatIsFirst = Math.Abs(faces[0].N.DotProduct(XYZ.BasisZ)) >= Math.Abs(faces[1].N.DotProduct(XYZ.BasisZ));

                    if (!seatIsFirst)
                    {
                        var inclination = birdMouth.Inclination1;
                        birdMouth.Inclination1 = birdMouth.Inclination2;
                        birdMouth.Inclination2 = inclination;
                    }

                    birdMouth.Orientation = seatIsFirst ? VectorDirection.Positive : VectorDirection.Negative;
                    birdMouth.CutWidth = birdMouth.DepthOfConnectionEdgeToCutPositionSide / Math.Sin(birdMouth.Inclination1);

                    operationList.Add(birdMouth);
                }

                return operationList;
            }
            catch { }

            return new List<ICut>();
        }

        /// <summary>
        /// Every pair of faces meeting in a notch that opens on the cut position side, as a bird mouth
        /// measured in the beam's order: the first face is the one towards the beam's start,
        /// Inclination1 is its angle to the reference side on the start side, Inclination2 the
        /// second face's angle to it on the end side. The insertion point is the notch's inner corner
        /// (the middle of the connection edge) brought onto the reference side.
        /// </summary>
        internal static List<BirdMouthSimple> CalculateBirdMouths(IParsedElement beamM, CutInfo cut, bool correctPosition)
        {
            var result = new List<BirdMouthSimple>();

            if (cut?.CutFaces == null || cut.CutFaces.Count < 2 || !cut.CutFaces.All(f => f.F is PlanarFace))
            {
                return result;
            }

            var cutPosition = cut.Position;

            if (correctPosition)
            {
                CutInfo.CheckIfCutGoesThrough(cut, beamM.BF.FindCutPositions(cut.CutFaces), ref cutPosition, false);
            }

            var cutSidePlane = beamM.BP.GetBoundingPlaneByPosition(cutPosition);

            if (cutSidePlane == null || cutPosition == CutPosition.Left || cutPosition == CutPosition.Right)
            {
                return result;
            }

            var right = beamM.BP.Right.Normal;
            var doc = beamM.E.Document;

            var orderedFaces = FaceInfo.OrderFacesByDirectionByFaceCenterCorrect(cut.CutFaces, beamM.Start_P_by_Solids(), right, null);

            var analyzedGuids = new List<string>();

            foreach (var fi in orderedFaces)
            {
                if (analyzedGuids.Any(x => x == fi.GUID))
                {
                    continue;
                }

                var connectedFace = FaceInfo.FindConnectedFace(fi, orderedFaces.FindAll(x => x.GUID != fi.GUID && !analyzedGuids.Any(g => g == x.GUID)));

                if (connectedFace == null || !(FaceInfo.GetConnectionEdge(fi, connectedFace)?.AsCurve() is Line connectionLine))
                {
                    continue;
                }

                // the connection edge runs across the reference side, square to the beam
                if (!DoubleUtilities.IsDoublesEqual(connectionLine.Direction.DotProduct(cutSidePlane.Normal), 0)
                    || !DoubleUtilities.IsDoublesEqual(connectionLine.Direction.DotProduct(right), 0))
                {
                    continue;
                }

                var pair = FaceInfo.OrderFacesByDirectionByFaceCenterCorrect(new List<FaceInfo>() { fi, connectedFace }, beamM.Start_P_by_Solids(), right, null);

                XYZ v1 = null;
                XYZ v2 = null;

                FaceInfo.GetVectorsOnConnectedFaces(pair[0], pair[1], ref v1, ref v2, doc.Application.ShortCurveTolerance);

                if (v1 == null || v2 == null)
                {
                    continue;
                }

                // both faces run from the inner corner out to the reference side, and the notch is hollow between them
                if (v1.DotProduct(cutSidePlane.Normal) <= 0 || v2.DotProduct(cutSidePlane.Normal) <= 0 || pair[0].N.DotProduct(v2) <= 0)
                {
                    continue;
                }

                var inclination1 = v1.AngleTo(right.Negate());
                var inclination2 = v2.AngleTo(right);

                if (!DoubleUtilities.IsLessOrEqual(inclination1 + inclination2, Math.PI) || DoubleUtilities.IsDoublesEqual(inclination1 + inclination2, Math.PI))
                {
                    continue;
                }

                var middlePoint = CurveUtils.GetMiddlePointOfCurve(connectionLine);
                var insertionPoint = ProjectionUtils.PointProjectionOnPlane(cutSidePlane, middlePoint);

                var birdMouth = new BirdMouthSimple(new CutInfo()
                {
                    Type = CutType.BirdsMouth,
                    Position = cutPosition,
                    CutFaces = pair,
                    MainFace = cut.MainFace,
                    HostSolidData = beamM,
                });

                birdMouth.Inclination1 = inclination1;
                birdMouth.Inclination2 = inclination2;
                birdMouth.DepthOfConnectionEdgeToCutPositionSide = middlePoint.DistanceTo(insertionPoint);
                birdMouth.CutDepth = birdMouth.DepthOfConnectionEdgeToCutPositionSide;
                birdMouth.InsertionPoint = insertionPoint;
                birdMouth.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(insertionPoint, beamM.BP.StartPlaneForDistance);
                birdMouth.Angle = Math.PI / 2;
                birdMouth.CutPositionPlane = cutSidePlane;

                result.Add(birdMouth);

                analyzedGuids.Add(fi.GUID);
                analyzedGuids.Add(connectedFace.GUID);
            }

            return result;
        }
    }
}
