/*
 * Recognises a hip or valley rafter birdsmouth among a beam's cut faces and measures it. Calculate
 * picks the main face, the largest cut face whose normal is at a right angle to the beam's left
 * side plane. It sorts the other faces along the beam and takes the first two as the left and
 * right faces. It then measures bevel, left and right angles, ridge height and purlin distances
 * into one BirdMouthHipValley. If any geometric check fails or an exception is thrown, the cut's
 * face list is restored and an empty list is returned. BirdMouthHipValleyPossible runs the same
 * calculation and reports whether it produced a cut.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths.HipValleyBirdMouth
{
    /// <summary>
    /// Holds no state, so one instance can be reused or created per call, as
    /// BirdMouthHipValleyPossible does.
    /// </summary>
    public class HipValleyBirdMouthCutHundegger : ICutParser
    {
        /// <summary>
        /// Returns one BirdMouthHipValley when every check passes and an empty list otherwise, so
        /// callers tell success apart by whether the list is empty.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            // Snapshot of the face list so that cut.CutFaces can be put back after the removal
            // further down; the list is new but the FaceInfo objects in it are shared.
            var cuts = cut.CutFaces.Select(x => x).ToList();
            try
            {
                // Only 3, 5 or 6 faces are considered; for example 3 faces with one main face
                // leave 2 faces to sort, which satisfies the 2-or-4 check further down.
                if (cut.CutFaces.Count == 3 || cut.CutFaces.Count == 5 || cut.CutFaces.Count == 6)
                {
                    // Which sides of the beam the cut faces lie on, used to decide whether the cut
                    // passes through.
                    List<CutPosition> cutPositions = cut.HostSolidData.BF.FindCutPositions(cut.CutFaces);

                    CutPosition correctedPosition = cut.Position;
                    // correctedPosition is passed by ref, so this call can replace the position
                    // that every later step uses.
                    CutInfo.CheckIfCutGoesThrough(cut, cutPositions, ref correctedPosition, true);

                    //the two side planes are needed to define the bevel
                    Autodesk.Revit.DB.Plane? leftSidePlane = null;
                    Autodesk.Revit.DB.Plane? rightSidePlane = null;

                    // Both planes come back through ref parameters and stay null if none is found
                    // for the position.
                    beamM.BP.FindLeftRightSidePlanesForCutPossition(correctedPosition, ref leftSidePlane, ref rightSidePlane);

                    //i cant continue without the two side planes
                    if (leftSidePlane != null && rightSidePlane != null)
                    {
                        //find faces that have normal perpendicular to left or right plane
                        List<FaceInfo> mainFaces = cut.CutFaces.FindAll(cf => cf.N.GetRealAngle(leftSidePlane.Normal).IsDoublesEqual(Math.PI / 2));

                        // Candidates are faces whose normal is at 90 degrees to the left side
                        // plane normal, within the IsDoublesEqual tolerance.
                        if (!mainFaces.IsNullOrEmptyIList())
                        {
                            //find the one with the largest area
                            FaceInfo? mainFace = mainFaces.OrderByDescending(x => x.F.Area).FirstOrDefault();

                            // Ties in area resolve to whichever face OrderByDescending keeps
                            // first.
                            if (mainFace != null)
                            {
                                //remove the other faces parallel to the main face from the cut faces
                                if (mainFaces.Count > 0)
                                {
                                    // After this, mainFaces holds only the other candidate faces
                                    // parallel to the main one.
                                    mainFaces.RemoveAll(x => x.GUID == mainFace.GUID);
                                    // Mutates the caller's list; the snapshot taken at the start
                                    // is what the failure paths restore.
                                    cut.CutFaces.RemoveAll(x => mainFaces.Any(f => f.GUID == x.GUID));
                                }

                                // The main face's edges that lie in each side plane; both sides
                                // must have edges, otherwise the face does not span the beam's
                                // width.
                                List<Edge> leftSideEdgesOnMainFace = mainFace.ExtractEagesOnPlane(leftSidePlane);
                                List<Edge> rightSideFaces = mainFace.ExtractEagesOnPlane(rightSidePlane);

                                if (!leftSideEdgesOnMainFace.IsNullOrEmptyIList() && !rightSideFaces.IsNullOrEmptyIList())
                                {
                                    // Top plane of the beam for the corrected position; its normal
                                    // is the reference for bevel, ridge height and the hip/valley
                                    // test.
                                    Autodesk.Revit.DB.Plane topBoundingPlane = beamM.BP.GetBoundingPlaneByPosition(correctedPosition);
                                    if (topBoundingPlane != null)
                                    {
                                        Document doc = beamM.E.Document;

                                        // Angle between the main face normal and the top normal,
                                        // measured in the plane of the left side normal; for
                                        // example 60 degrees is kept and 100 degrees rejects the
                                        // cut.
                                        double bevel = mainFace.N.AngleOnPlaneTo(topBoundingPlane.Normal, leftSidePlane.Normal);
                                        //for birds mouth bevel can not be more than 90 deg
                                        if (bevel < Math.PI / 2)
                                        {
                                            //remove the main face from the list of faces..
                                            List<FaceInfo> facesToSort = cut.CutFaces.FindAll(cf => mainFace.GUID != cf.GUID);
                                            // Faces ordered by their centres along the beam's
                                            // right normal, starting from the beam start point, so
                                            // index 0 and 1 are the first two faces in that order.
                                            facesToSort = FaceInfo.OrderFacesByDirectionByFaceCenterCorrect(facesToSort, beamM.Start_P_by_Solids(), beamM.BP.Right.Normal, null);

                                            // Only the first two sorted faces are used below, even
                                            // when there are four.
                                            if (facesToSort.Count == 2 || facesToSort.Count == 4)
                                            {
                                                // The first two faces must share an edge; that
                                                // shared edge is where the two sloped faces meet.
                                                if (FaceInfo.IsConnectedToFace(facesToSort[0], facesToSort[1]))
                                                {
                                                    FaceInfo initialMain = facesToSort[0];
                                                    FaceInfo initialMinor = facesToSort[1];

                                                    //now define left and right side of face by the left side plane of the beam..
                                                    XYZ? leftVectorFirst = null;
                                                    XYZ? rightVectorFirst = null;
                                                    // Passed by ref, so initialMain and initialMinor can
                                                    // be reassigned to the left and right faces, and
                                                    // both direction vectors come back through ref.
                                                    FaceInfo.GetAndDefineLeftRightFaceAndVector(topBoundingPlane.Normal, beamM.BP.Left.Normal, ref initialMain, ref initialMinor, ref leftVectorFirst, ref rightVectorFirst, doc.Application.ShortCurveTolerance);

                                                    if (leftVectorFirst != null && rightVectorFirst != null)
                                                    {
                                                        // The shared edge of the left and right faces.
                                                        Edge? connEdge = FaceInfo.GetConnectionEdge(initialMain, initialMinor);
                                                        if (connEdge != null)
                                                        {
                                                            // Edge between the left face and the main face; the
                                                            // next line gets the same for the right face. Both
                                                            // must be straight lines for the intersection step.
                                                            var lineLeftFace = FaceInfo.GetConnectionEdge(initialMain, mainFace);
                                                            var lineRightFace = FaceInfo.GetConnectionEdge(initialMinor, mainFace);

                                                            if (lineLeftFace != null && lineLeftFace.AsCurve() is Line && lineRightFace != null && lineRightFace.AsCurve() is Line)
                                                            {
                                                                // Point where the two lines on the main face meet,
                                                                // within a tolerance of 0.0001.
                                                                var connPoint = CurveUtils.GetConnectionPoint(lineLeftFace.AsCurve(), lineRightFace.AsCurve(), 0.0001);
                                                                if (connPoint != null)
                                                                {
                                                                    // Points of the shared edge, sorted along the
                                                                    // negated top normal, so the last point is the one
                                                                    // farthest in that direction.
                                                                    List<XYZ> pointSortedByTopPlaneNormal = CurveUtils.GetCurvePointsAll(connEdge.AsCurve());
                                                                    if (!pointSortedByTopPlaneNormal.IsNullOrEmptyIList())
                                                                    {
                                                                        pointSortedByTopPlaneNormal = pointSortedByTopPlaneNormal.SortPointsInDirection(topBoundingPlane.Normal.Negate()); //we need to sort in negative normal directions as we are going from the connection point to the top of the ridge line..
                                                                        XYZ lastPointOnConnEdge = pointSortedByTopPlaneNormal.Last();

                                                                        // The cut is accepted only if that endpoint of the
                                                                        // shared edge is the same point, within 0.0001, as
                                                                        // where the two lines on the main face meet.
                                                                        if (PointUtils.IsTwoPointsEqualByDoubleComparison(lastPointOnConnEdge, connPoint, 0.0001))
                                                                        {
                                                                            // Side edge points sorted along the right normal;
                                                                            // the last point of each list is used to anchor the
                                                                            // valley lines.
                                                                            List<XYZ> pointsLeftSortedByRightPlaneNormal = PointUtils.SortPointsInDirection(LanmeNo.Geometry.EdgeUtils.GetPoints(leftSideEdgesOnMainFace), beamM.BP.Right.Normal);
                                                                            List<XYZ> pointsRightSortedByRightPlaneNormal = PointUtils.SortPointsInDirection(LanmeNo.Geometry.EdgeUtils.GetPoints(rightSideFaces), beamM.BP.Right.Normal);

                                                                            if (!pointsLeftSortedByRightPlaneNormal.IsNullOrEmptyIList() && !pointsRightSortedByRightPlaneNormal.IsNullOrEmptyIList())
                                                                            {
                                                                                // Perpendicular distance from the meeting point to
                                                                                // the top plane, found as the distance to its
                                                                                // projection on that plane.
                                                                                double ridgeHeight = lastPointOnConnEdge.DistanceTo(ProjectionUtils.PointProjectionOnPlane(topBoundingPlane, lastPointOnConnEdge));
                                                                                // Same projection method against the right side
                                                                                // plane gives the cut centre's offset from the right
                                                                                // side.
                                                                                double distanceFromRightMainSide = lastPointOnConnEdge.DistanceTo(ProjectionUtils.PointProjectionOnPlane(rightSidePlane, lastPointOnConnEdge));

                                                                                //after defining left and right faces, check if they are sloped inwards (valley) or outwards (hip birds mouth cut)
                                                                                CutType cType = CutType.HipRafterBirdsmouth;
                                                                                // Angle from the right vector to the left vector
                                                                                // around the top normal; for example 200 degrees
                                                                                // makes a valley and 160 degrees keeps a hip.
                                                                                if (rightVectorFirst.AngleOnPlaneTo(leftVectorFirst, topBoundingPlane.Normal) > Math.PI)
                                                                                {
                                                                                    cType = CutType.ValleyRafterBirdsmouth;
                                                                                }

                                                                                //use beam direction to calculate angle right
                                                                                double angleLeft = beamM.BP.Right.Normal.AngleOnPlaneTo(leftVectorFirst, mainFace.N);
                                                                                // For a valley the left vector points the other way,
                                                                                // so it is negated and the order of the two vectors
                                                                                // is swapped before measuring about the main face
                                                                                // normal.
                                                                                if (cType == CutType.ValleyRafterBirdsmouth)
                                                                                {
                                                                                    angleLeft = leftVectorFirst.Negate().AngleOnPlaneTo(beamM.BP.Right.Normal, mainFace.N);
                                                                                }

                                                                                // The right angle is measured from the right vector
                                                                                // to the right normal, the reverse of the left case,
                                                                                // and it is mirrored the same way for a valley.
                                                                                double angleRight = rightVectorFirst.AngleOnPlaneTo(beamM.BP.Right.Normal, mainFace.N);
                                                                                if (cType == CutType.ValleyRafterBirdsmouth)
                                                                                {
                                                                                    angleRight = beamM.BP.Right.Normal.AngleOnPlaneTo(rightVectorFirst.Negate(), mainFace.N);
                                                                                }

                                                                                // Built from the original cut info; the fields set
                                                                                // below override what it takes from the cut.
                                                                                BirdMouthHipValley cutInfo = new BirdMouthHipValley(cut);
                                                                                // Distance from the beam's start plane to the
                                                                                // meeting point, which locates the cut along the
                                                                                // beam.
                                                                                cutInfo.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(lastPointOnConnEdge, beamM.BP.StartPlaneForDistance);
                                                                                cutInfo.Type = cType;
                                                                                cutInfo.Position = correctedPosition;
                                                                                cutInfo.Bevel = bevel;
                                                                                cutInfo.AngleLeft = angleLeft;
                                                                                cutInfo.AngleRight = angleRight;
                                                                                cutInfo.CutCenterDistanceFromRightSide = distanceFromRightMainSide;
                                                                                cutInfo.RidgeHeight = ridgeHeight;

                                                                                // Unbounded lines for the purlin distances, laid
                                                                                // along the directions of the edges the two sloped
                                                                                // faces share with the main face.
                                                                                Line? leftLine = null;
                                                                                Line? rightLine = null;

                                                                                if (cType == CutType.ValleyRafterBirdsmouth)
                                                                                {
                                                                                    // For a valley, each line passes through the extreme
                                                                                    // point of that side's edges along the right normal.
                                                                                    leftLine = LineUtils.NewLineUnbound(pointsLeftSortedByRightPlaneNormal.Last(), lineLeftFace.AsCurve().GetVectorOfCurve());
                                                                                    rightLine = LineUtils.NewLineUnbound(pointsRightSortedByRightPlaneNormal.Last(), lineRightFace.AsCurve().GetVectorOfCurve());
                                                                                }
                                                                                else
                                                                                {
                                                                                    // For a hip, the main face edges are intersected
                                                                                    // with a plane through the meeting point that is
                                                                                    // parallel to the side planes, and both lines start
                                                                                    // at the last intersection along the right normal.
                                                                                    var ridgeLinesSorted = mainFace.EdgesAll.Select(x => x.AsCurve()).ToList().CurvePlaneIntersection(PlaneUtils.NewPlane(leftSidePlane.Normal, lastPointOnConnEdge), true).SortPointsInDirection(beamM.BP.Right.Normal);
                                                                                    leftLine = LineUtils.NewLineUnbound(ridgeLinesSorted.Last(), lineLeftFace.AsCurve().GetVectorOfCurve());
                                                                                    rightLine = LineUtils.NewLineUnbound(ridgeLinesSorted.Last(), lineRightFace.AsCurve().GetVectorOfCurve());
                                                                                }

                                                                                if (leftLine != null && rightLine != null)
                                                                                {
                                                                                    // Each purlin value is the perpendicular distance
                                                                                    // from the meeting point to its line.
                                                                                    cutInfo.PurlinLeft = lastPointOnConnEdge.DistanceTo(ProjectionUtils.GetPointProjectedWith90Deg(leftLine, lastPointOnConnEdge));
                                                                                    cutInfo.PurlinRight = lastPointOnConnEdge.DistanceTo(ProjectionUtils.GetPointProjectedWith90Deg(rightLine, lastPointOnConnEdge));
                                                                                    // Only this return keeps the parallel-face removal
                                                                                    // made earlier on cut.CutFaces.
                                                                                    return new List<ICut>() { cutInfo };
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            // Reached by every failed check and by any exception swallowed above; it restores the
            // face list captured at the start.
            cut.CutFaces = cuts;

            // An empty list means the faces did not form a hip or valley birdsmouth.
            return new List<ICut>();
        }

        //we need to check first if a cut is possible, since further on we might parse something as a birdsmouth cut which is actually not a birdsmouth
        public static bool BirdMouthHipValleyPossible(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                // Runs the full calculation, so a positive answer also leaves cut.CutFaces with
                // the parallel faces removed, just as a real parse would.
                HipValleyBirdMouthCutHundegger birdMouthHipValleyCutHundegger = new HipValleyBirdMouthCutHundegger();
                // True only when Calculate returned at least one cut.
                return !birdMouthHipValleyCutHundegger.Calculate(beamM, cut).IsNullOrEmptyIList();
            }
            catch { }
            // Any exception from the calculation counts as not possible.
            return false;
        }
    }
}
