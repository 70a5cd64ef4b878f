/*
 * Recognises bird's-mouth cuts on a beam and turns each qualifying pair of joined cut faces into
 * two machine operations. Calculate first checks that every cut face is perpendicular to the cut
 * side, then pairs faces that share a straight edge and meet at an in-plane angle of at most π. It
 * keeps only right-angle pairs whose direction passes a test against the beam's location line, and
 * hands each one to the list overload of CalculateBirdCut. That overload finds where a ray from
 * each face centre meets the cut-side plane or its opposite plane, then builds one operation per
 * face with the single-face overload. Depth direction and position come from frame-vector lookups,
 * and any exception or failed check yields null or an empty list.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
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
    /// Stateless parser with no fields, so each Calculate call is independent of earlier calls.
    /// </summary>
    public class BirdMouthCutWUP : ICutParser
    {
        /// <summary>
        /// Returns an empty list, never null, when any check fails or anything throws. Each pair
        /// that is accepted adds exactly two operations.
        /// </summary>
        public List<ICut> Calculate(IParsedElement BeamData, CutInfo cut)
        {
            try
            {
                // These positions feed only the through-cut check below.
                var cutPositions = cut.HostSolidData.BF.FindCutPositions(cut.CutFaces);

                var cutPosition = cut.Position;

                // The check may overwrite cutPosition through ref, so every later step uses the
                // adjusted position, not cut.Position.
                var cutGoesThrough = CutInfo.CheckIfCutGoesThrough(cut, cutPositions, ref cutPosition, false);

                Plane cutSide1Plane = null;
                Plane cutSide2Plane = null;

                // Both planes are filled through ref and only the first is read below. If it stays
                // null, the Normal access throws and the catch returns an empty list.
                CutParsingHelperUtils.GetCutSidePlanes(cutPosition, BeamData.BP, ref cutSide1Plane, ref cutSide2Plane);

                // all cut faces must be perpendicular to the cut side
                if (cut.CutFaces.All(cf => DoubleUtilities.IsDoublesEqual(AngleUtils.GetRealAngle(cf.N, cutSide1Plane.Normal), Math.PI / 2)))
                {
                    var doc = BeamData.E.Document;

                    // This plane is later intersected with the first face of every pair.
                    var cutSidePlane = BeamData.BP.GetBoundingPlaneByPosition(cutPosition);

                    // Faces are ordered along the Right normal from the start point, and pairing
                    // walks them in this order.
                    var orderedFaces = FaceInfo.OrderFacesByDirectionByFaceCenterCorrect(cut.CutFaces, BeamData.Start_P_by_Solids(), BeamData.BP.Right.Normal, null);

                    // Both faces should be acceptable to Bird_mouth
                    if (cutGoesThrough || orderedFaces.All(f => CutInfo.CheckIfFacePlaneCutIsClean(f, orderedFaces, 0.00985)))
                    {
                        var connectedFaces = new List<ConnectedFaces>();

                        // GUIDs of faces already placed in an accepted pair, so that each face
                        // joins at most one pair.
                        var analyzedGuids = new List<string>();

                        foreach (var fi in orderedFaces)
                        {
                            if (analyzedGuids.Any(x => x == fi.GUID))
                            {
                                continue;
                            }

                            // Candidates exclude the face itself and any face already paired.
                            var connectedFace = FaceInfo.FindConnectedFace(fi, orderedFaces.FindAll(x => x.GUID != fi.GUID && !analyzedGuids.Any(g => g == x.GUID)));

                            if (connectedFace == null)
                            {
                                continue;
                            }

                            var connectionEdge = FaceInfo.GetConnectionEdge(fi, connectedFace);

                            // Only straight shared edges can form a bird's mouth; curved edges are
                            // skipped.
                            if (connectionEdge != null && connectionEdge.AsCurve() is Line)
                            {
                                // The pair is reordered so that pair[0] is the earlier face along
                                // the Right direction, whichever face started the search.
                                var pair = FaceInfo.OrderFacesByDirectionByFaceCenterCorrect(new List<FaceInfo>() { fi, connectedFace }, BeamData.Start_P_by_Solids(), BeamData.BP.Right.Normal, null);

                                XYZ v1 = null;
                                XYZ v2 = null;

                                // Vectors lying on each face are found within the application's
                                // short curve tolerance. A null vector means the pair cannot be
                                // measured.
                                FaceInfo.GetVectorsOnConnectedFaces(pair[0], pair[1], ref v1, ref v2, doc.Application.ShortCurveTolerance);

                                if (v1 != null && v2 != null)
                                {
                                    CutParsingHelperUtils.GetPlaneForAngle(BeamData, cutPosition);

                                    var normal = VectorUtils.GetCrossProduct(v1, v2).Normalize();

                                    CurveUtils.GetMiddlePointOfCurve(connectionEdge.AsCurve());

                                    // Because normal is v1×v2, this angle lies in (0, π). The
                                    // swapped call below gives 2π minus it: for perpendicular
                                    // vectors that is π/2 against 3π/2.
                                    var angle = v1.AngleOnPlaneTo(v2, normal);

                                    // If v1 is not on the left of pair[0].N, the angle is measured
                                    // the other way round. That yields a value above π, which the
                                    // test below rejects.
                                    if (!VectorUtils.isOnTheLeftByCrossProduct(v1, normal, pair[0].N))
                                    {
                                        angle = v2.AngleOnPlaneTo(v1, normal);
                                    }

                                    // Only angles up to π are kept, and both faces are marked as
                                    // used only here. A rejected face stays free to pair with a
                                    // later face.
                                    if (DoubleUtilities.IsLessOrEqual(angle, Math.PI))
                                    {
                                        connectedFaces.Add(new ConnectedFaces()
                                        {
                                            FI1 = pair[0],
                                            FI2 = pair[1],
                                            V1 = v1,
                                            V2 = v2,
                                            V1ToV2Angle = angle
                                        });

                                        analyzedGuids.Add(fi.GUID);
                                        analyzedGuids.Add(connectedFace.GUID);
                                    }
                                }
                            }
                        }

                        // When no pair is found, control falls through to the empty list at the
                        // end.
                        if (!CollectionUtils.IsNullOrEmptyIList(connectedFaces))
                        {
                            var operationList = new List<ICut>();

                            foreach (var cf in connectedFaces)
                            {
                                // Where the first face's plane meets the cut-side plane. A null
                                // result, as for parallel planes, skips the pair.
                                var l1 = IntersectionUtils.PlanePlaneIntersection(cf.FI1.PlaneByCenter, cutSidePlane);

                                if (l1 == null)
                                {
                                    continue;
                                }

                                // lets try 90depr projection 
                                var projected = ProjectionUtils.GetPointProjectedWith90Deg(l1, cf.FI1.C);

                                if (projected == null)
                                {
                                    continue;
                                }

                                // V for Projection 
                                var v = VectorUtils.GetVector(projected, cf.FI1.C);

                                // Both conditions must hold: v within 90° of the location line
                                // direction, and the pair angle equal to π/2 within tolerance. For
                                // example, a pair at 0.6π is dropped.
                                if (DoubleUtilities.IsLessOrEqual(AngleUtils.GetRealAngle(BeamData.LoctionLineDirection(), v), Math.PI / 2)
                                    && DoubleUtilities.IsDoublesEqual(cf.V1ToV2Angle, Math.PI / 2))
                                {
                                    var cutOps = CalculateBirdCut(BeamData, cf.FI1, cf.FI2, cutPosition);

                                    if (!CollectionUtils.IsNullOrEmptyIList(cutOps))
                                    {
                                        operationList.AddRange(cutOps);
                                    }
                                }
                            }

                            // Returned even when every pair was filtered out.
                            return operationList;
                        }
                    }
                }
            }
            catch { }

            // Reached when any check fails or an exception is swallowed.
            return new List<ICut>();
        }

        /// <summary>
        /// Returns exactly two operations or null; the caller tests with IsNullOrEmptyIList.
        /// </summary>
        private List<ICut> CalculateBirdCut(IParsedElement beamM, FaceInfo fi1, FaceInfo fi2, CutPosition currentCutPos)
        {
            try
            {
                var cutSidePlane = beamM.BP.GetBoundingPlaneByPosition(currentCutPos);

                if (cutSidePlane == null)
                {
                    return null;
                }

                // The opposite face is the fallback target when a face ray misses the cut side.
                var oppositePlane = beamM.BP.FindPlaneByNormal(cutSidePlane.Normal.Negate(), false);

                if (oppositePlane == null)
                {
                    return null;
                }

                var connectionEdge = FaceInfo.GetConnectionEdge(fi1, fi2);

                // This early call only rejects connection edges that are not aligned with a frame
                // axis. The overload computes the depth vector again.
                if (connectionEdge == null || CalculateDepthVectorByConnectiobEdge(connectionEdge.AsCurve(), beamM) == null)
                {
                    return null;
                }

                var doc = beamM.E.Document;

                XYZ fi1V = null;
                XYZ fi2V = null;

                FaceInfo.GetVectorsOnConnectedFaces(fi1, fi2, ref fi1V, ref fi2V, doc.Application.ShortCurveTolerance);

                if (fi1V == null || fi2V == null)
                {
                    return null;
                }

                // expand line and see where will intersect on parsed planes 
                var l1 = LineUtils.NewLineBound(fi1.C, fi1.C + fi1V * 10000);
                // A length of 10000 turns each face vector into a long bounded segment, so it can
                // reach a beam side plane.
                var l2 = LineUtils.NewLineBound(fi2.C, fi2.C + fi2V * 10000);

                // The cut-side plane is tried first and the opposite plane only on a miss. plane1
                // records which plane was actually hit, and that plane becomes the operation's cut
                // plane.
                var plane1 = cutSidePlane;
                var hit1 = IntersectionUtils.CurvePlaneIntersection(l1, plane1, false);

                if (hit1 == null)
                {
                    plane1 = oppositePlane;
                    hit1 = IntersectionUtils.CurvePlaneIntersection(l1, plane1, false);
                }

                var plane2 = cutSidePlane;
                var hit2 = IntersectionUtils.CurvePlaneIntersection(l2, plane2, false);

                if (hit2 == null)
                {
                    plane2 = oppositePlane;
                    hit2 = IntersectionUtils.CurvePlaneIntersection(l2, plane2, false);
                }

                if (hit1 == null || hit2 == null)
                {
                    return null;
                }

                // Both operations use the same connection edge as their depth curve.
                var mOp1 = CalculateBirdCut(beamM, fi1, fi1V, plane1, hit1, connectionEdge.AsCurve());

                if (mOp1 == null)
                {
                    return null;
                }

                mOp1.Order = 1;

                var mOp2 = CalculateBirdCut(beamM, fi2, fi2V, plane2, hit2, connectionEdge.AsCurve());

                if (mOp2 == null)
                {
                    return null;
                }

                mOp2.Order = 2;

                // Orders 1 and 2 apply when both rays hit the same plane. When they hit different
                // planes, both operations get order 1.
                if (!plane1.Normal.IsAlmostEqualTo(plane2.Normal))
                {
                    mOp2.Order = 1;
                }

                return new List<ICut>() { mOp1, mOp2 };
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Builds one bird's-mouth operation for a single face, measured against the plane its ray
        /// hit.
        /// </summary>
        private MachineOperation CalculateBirdCut(IParsedElement beamM, FaceInfo fi, XYZ fiV, Plane cutPlane, XYZ fiVHitP, Curve fiDepthCurve)
        {
            try
            {
                var depthDirection = CalculateDepthVectorByConnectiobEdge(fiDepthCurve, beamM);

                if (depthDirection == null)
                {
                    return null;
                }

                var middlePoint = CurveUtils.GetMiddlePointOfCurve(fiDepthCurve);

                // A line from the edge midpoint along the depth direction to the cut plane. A miss
                // aborts the operation.
                var depthHit = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLine(middlePoint, depthDirection, false), cutPlane, true);

                if (depthHit == null)
                {
                    return null;
                }

                var depthVector = VectorUtils.GetVector(middlePoint, depthHit);

                // The direction from the edge midpoint to the cut plane decides the operation's
                // position; None aborts.
                var position = DefinePositionByVectors(depthVector, beamM);

                if (position == CutPosition.None)
                {
                    return null;
                }

                var mOp = new MachineOperation(new CutInfo()
                {
                    Type = CutType.BirdsMouth,
                    CutFaces = new List<FaceInfo>() { fi },
                    Position = position,
                });

                var projectedPoint = ProjectionUtils.PointProjectionOnPlane(cutPlane, middlePoint);

                // Depth is the perpendicular distance from the edge midpoint to the cut plane.
                mOp.DepthV = middlePoint.DistanceTo(projectedPoint);
                // Distance from start is measured at the point where the face ray hit the plane,
                // which is also the insertion point.
                mOp.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(fiVHitP, beamM.BP.StartPlaneForDistance);

                mOp.InsertionPoint = fiVHitP;

                var reversedV = fiV.Negate();
                var right = beamM.PV.Right;

                var cutSideCross = VectorUtils.GetCrossProduct(right, cutPlane.Normal).Normalize();
                // axis is right×reversedV, so the first bevel measurement falls in (0, π). The
                // swapped call below gives 2π minus that value.
                var axis = VectorUtils.GetCrossProduct(right, reversedV).Normalize();

                var bevel = right.AngleOnPlaneTo(reversedV, axis);

                // Which way the bevel is measured depends on how Right sits relative to the cut
                // plane normal.
                if (VectorUtils.isOnTheLeftByCrossProduct(right, cutPlane.Normal, cutSideCross))
                {
                    bevel = reversedV.AngleOnPlaneTo(right, axis);
                }

                mOp.Bevel = bevel;

                // The angle is fixed at π/2, matching the right-angle pairs that Calculate
                // accepts.
                mOp.Angle = Math.PI / 2;

                return mOp;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Maps the edge direction, in either sense within 0.0001, to a depth direction. An edge
        /// along Normal gives BottomToTop, and an edge along LeftToRight or BottomToTop gives
        /// Normal. Any other direction, or an exception, gives null.
        /// </summary>
        private XYZ CalculateDepthVectorByConnectiobEdge(Curve line, IParsedElement beamM)
        {
            try
            {
                var direction = line.Direction();

                if (direction.AreEqualInAnyDirection(beamM.FrameVectors().Normal, 0.0001))
                {
                    return beamM.FrameVectors().BottomToTop;
                }

                if (direction.AreEqualInAnyDirection(beamM.FrameVectors().LeftToRight, 0.0001))
                {
                    return beamM.FrameVectors().Normal;
                }

                if (direction.AreEqualInAnyDirection(beamM.FrameVectors().BottomToTop, 0.0001))
                {
                    return beamM.FrameVectors().Normal;
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Compares v with the frame vectors: Normal gives Right, −Normal gives TopSide,
        /// BottomToTop gives Left, and −BottomToTop gives Left | Right. LeftToRight in either
        /// sense, or no match, gives None, which makes the caller drop the operation.
        /// </summary>
        private CutPosition DefinePositionByVectors(XYZ v, IParsedElement beamM)
        {
            try
            {
                if (v.IsAlmostEqualTo(beamM.FrameVectors().Normal))
                {
                    return CutPosition.Right;
                }

                if (v.Negate().IsAlmostEqualTo(beamM.FrameVectors().Normal))
                {
                    return CutPosition.TopSide;
                }

                if (v.IsAlmostEqualTo(beamM.FrameVectors().BottomToTop))
                {
                    return CutPosition.Left;
                }

                if (v.Negate().IsAlmostEqualTo(beamM.FrameVectors().BottomToTop))
                {
                    return CutPosition.Left | CutPosition.Right;
                }

                if (v.IsAlmostEqualTo(beamM.FrameVectors().LeftToRight))
                {
                    return CutPosition.None;
                }

                if (v.Negate().IsAlmostEqualTo(beamM.FrameVectors().LeftToRight))
                {
                    return CutPosition.None;
                }
            }
            catch
            {

            }

            return CutPosition.None;
        }
    }
}
