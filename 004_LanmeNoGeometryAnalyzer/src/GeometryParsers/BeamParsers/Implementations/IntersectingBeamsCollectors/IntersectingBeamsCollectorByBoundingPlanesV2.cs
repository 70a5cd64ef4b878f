/*
 * Decides which other parsed beams meet a given beam and on which of its sides they meet,
 * returning one ConnectedParsedBeamInfo per match. CollectConnectedBeams runs each other beam
 * through two tests in order. First, FindIntersectingSidePair looks for the other beam's axis or
 * side lines passing between two opposite side planes of the main beam. Only if that finds
 * nothing, and the elements are not reported as cut, does SearchByBoundingPlanesInstersections
 * compare the other beam's bounding planes with each of the main beam's side planes.
 */
using LanmeNo.Geometry.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using PlaneInfo = System.Tuple<LanmeNo.GeometryAnalyzer.Enums.CutPosition, Autodesk.Revit.DB.Plane, Autodesk.Revit.DB.XYZ>;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors
{
    public class IntersectingBeamsCollectorByBoundingPlanesV2 : IConnectedParsedBeamsCollector
    {
        /// <summary>
        /// Compares beamM with every beam in otherBeams and joins the matches into one list; an
        /// exception while testing one beam skips that beam, and the scan goes on with the rest.
        /// </summary>
        public List<ConnectedParsedBeamInfo> CollectConnectedBeams(IParsedBeam beamM, List<IParsedBeam> otherBeams)
        {
            List<ConnectedParsedBeamInfo> result = new List<ConnectedParsedBeamInfo>();
            try
            {
                Curve lc = beamM.LC_by_Solids;
                Plane p = PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero);
                Curve lcp = lc.CurveProjectionOnPlane(p);
                foreach( IParsedBeam other in otherBeams)
                {
                    try
                    {
                    if (other.E.UniqueId != beamM.E.UniqueId)
                    {
                        Curve lcOther = other.LC_by_Solids;
                        // A beam is skipped only when its axis is parallel to the main axis within
                        // 0.01 and the two axes also touch or overlap; parallel beams lying apart
                        // and all non-parallel beams go on to the tests.
                        if (!lc.AreParallel(lcOther, 0.01) || !lcOther.IsCurvesIntersectingInAnyWay(lc))
                        {
                            List<ConnectedParsedBeamInfo> intersectionRes = FindIntersectingSidePair(beamM, other);
                            if (intersectionRes.IsNullOrEmptyIList())
                            {
                                // When SolidUtilities.IsElementCutted reports true for this pair,
                                // the bounding-plane search is not tried and the beam adds
                                // nothing.
                                if (SolidUtilities.IsElementCutted(beamM.E, other.E))
                                    continue;
                                intersectionRes = SearchByBoundingPlanesInstersections(beamM, other);
                            }
                            if (!intersectionRes.IsNullOrEmptyIList())
                            {
                                result.AddRange(intersectionRes);
                            }
                        }
                    }  
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
            return result;
        }
        /// <summary>
        /// Tries the other beam's axis and then its boundary side lines, stopping at the first line
        /// that crosses the main beam between an opposite pair of side planes and whose axis
        /// reaches both planes flanking the chosen side. Returns at most one entry, or an empty
        /// list when no line qualifies or an exception is thrown.
        /// </summary>
        public static List<ConnectedParsedBeamInfo> FindIntersectingSidePair( IParsedBeam beamM, IParsedBeam other)
        {
            List<ConnectedParsedBeamInfo> result = new List<ConnectedParsedBeamInfo>();
            try
            {
                Curve lc = other.LC_by_Solids;
                List<Curve> sideLines = other.BP.BoundarySideLines;
                sideLines.Insert(0, lc); // first we try to analyze the axis of other beam
                foreach (Curve sideLine in sideLines)
                {
                    List<PlaneInfo> intersectingPlanes = beamM.BP.FindIntersectingPlanes(sideLine, true, false, true);

                    if(!intersectingPlanes.IsNullOrEmptyIList())
                    {
                        // Hits whose point lies on the main beam's Left or Right plane are
                        // dropped, so those two planes never count toward a side pair.
                        intersectingPlanes.RemoveAll(x => x.Item3.IsPointOnPlane(beamM.BP.Left) || x.Item3.IsPointOnPlane(beamM.BP.Right));
                    }
          

                    // Exactly two hits must remain, and they must form one of the pairs
                    // CheckIfForSidesPairs accepts, such as TableSide with TopSide.
                    if (!intersectingPlanes.IsNullOrEmptyIList() && intersectingPlanes.Count == 2 && CheckIfForSidesPairs(intersectingPlanes))
                    {
                        Plane p = PlaneUtils.NewPlane(beamM.BP.FindPlaneWith90DegAngleToPlaneInRegardsOfRightPlane(intersectingPlanes[0].Item2).Normal, CurveUtils.GetMiddlePointOfCurve(beamM.LC_by_Solids));
                        XYZ otherMiddle = CurveUtils.GetMiddlePointOfCurve(other.LC_by_Solids);
                        // v points from plane p toward the other beam's midpoint, so the side
                        // plane whose normal matches v is the side of the main beam that the other
                        // beam lies against.
                        XYZ v = p.PointProjectionOnPlane(otherMiddle).GetVector(otherMiddle);
                        if (v != null)
                        {
                            Plane p2  = beamM.BP.FindPlaneByNormal(v);
                            if (p2 != null)
                            {
                                CutPosition cutPosition = beamM.BP.FindPositionByNormal(p2.Normal);
                                Plane leftSidePlane = null;
                                Plane rightSidePlane = null;
                                // The matched side becomes a CutPosition, and the two planes
                                // flanking that side are returned through the ref arguments.
                                beamM.BP.FindLeftRightSidePlanesForCutPossition(cutPosition, ref leftSidePlane, ref rightSidePlane);

                                XYZ startPoint = other.LC_by_Solids.CurvePlaneIntersection(leftSidePlane, true);
                                XYZ endPoint = other.LC_by_Solids.CurvePlaneIntersection(rightSidePlane, true);

                                // The other beam's axis must cross both flanking planes; otherwise
                                // this line is rejected and the next side line is tried.
                                if (startPoint != null && endPoint != null)
                                {
                                    result.Add(new ConnectedParsedBeamInfo(other, cutPosition));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }
        /// <summary>
        /// Returns true when the hits hold both TableSide and TopSide, or both FenceOpSide and
        /// FenceSide. Because &amp;&amp; binds tighter than ||, each pair is tested as a unit:
        /// TopSide with TableSide gives true, while TopSide with FenceSide gives false.
        /// </summary>
        private static bool CheckIfForSidesPairs(List<PlaneInfo> intersectingPlanes)
        {
            if (intersectingPlanes.Any(x => x.Item1 == CutPosition.TableSide) && intersectingPlanes.Any(x => x.Item1 == CutPosition.TopSide) ||
             intersectingPlanes.Any(x => x.Item1 == CutPosition.FenceOpSide) && intersectingPlanes.Any(x => x.Item1 == CutPosition.FenceSide))
            {
               return true;
            }
            return false;
        }

        /// <summary>
        /// For each main side plane, the other beam's two opposite bounding planes are intersected
        /// with it and trimmed to that side. Both trimmed lines must lie on faces of the other
        /// beam, and a line must also survive from the plane midway between them. One side plane
        /// can add two entries, one for each pair.
        /// </summary>
        private List<ConnectedParsedBeamInfo> SearchByBoundingPlanesInstersections(IParsedBeam beamM, IParsedBeam other)
        {
            List<ConnectedParsedBeamInfo> result = new List<ConnectedParsedBeamInfo>();
            try
            {
                double tolerance = beamM.E.Document.Application.ShortCurveTolerance;
                foreach (Plane plane in beamM.BP.SidePlanes)
                {
                    try
                    {
                    Line lFense = beamM.BP.TrimCurveBySidePlanes(other.BP.FenceSide.PlanePlaneIntersection(plane), plane, tolerance);
                    Line lFenseOp = beamM.BP.TrimCurveBySidePlanes(other.BP.FenceSideOp.PlanePlaneIntersection(plane), plane, tolerance);
                  
                    if(lFense != null && lFenseOp != null &&
                        other.Faces.Any(f => f.F.IsOnFace(lFense)) && 
                        other.Faces.Any(f => f.F.IsOnFace(lFenseOp)))
                    {
                        // Halfway between lFense's midpoint and its projection onto the opposite
                        // fence plane, so pMiddle lies midway between the other beam's two fence
                        // planes.
                        XYZ middle = lFense.GetMiddlePointOfCurve().GetMiddlePoint(other.BP.FenceSideOp.PointProjectionOnPlane(lFense.GetMiddlePointOfCurve()));
                        Plane pMiddle = PlaneUtils.NewPlane(other.BP.FenceSide.Normal, middle);
                        if (beamM.BP.TrimCurveBySidePlanes(pMiddle.PlanePlaneIntersection(plane), plane, tolerance) != null)
                        {
                            CutPosition cutPosition = beamM.BP.FindPositionByNormal(plane.Normal);
                            result.Add(new ConnectedParsedBeamInfo(other, cutPosition));
                        }
                    }

                    Line lTable = beamM.BP.TrimCurveBySidePlanes(other.BP.TableSide.PlanePlaneIntersection(plane), plane, tolerance);
                    Line lTop = beamM.BP.TrimCurveBySidePlanes(other.BP.TopSide.PlanePlaneIntersection(plane), plane, tolerance);

                    if (lTable != null && lTop != null &&
                       other.Faces.Any(f => f.F.IsOnFace(lTable)) &&
                      other.Faces.Any(f => f.F.IsOnFace(lTop)))
                    {
                        XYZ middle = lTable.GetMiddlePointOfCurve().GetMiddlePoint(other.BP.TopSide.PointProjectionOnPlane(lTable.GetMiddlePointOfCurve()));
                        Plane pMiddle = PlaneUtils.NewPlane(other.BP.TableSide.Normal, middle);
                       

                        Line l = beamM.BP.TrimCurveBySidePlanes(pMiddle.PlanePlaneIntersection(plane), plane, tolerance);
                        // Unlike the fence pair, the table/top match also requires
                        // LineLiesOnSidePlane to accept the trimmed line, and that line is stored
                        // in the result.
                        if (l != null && beamM.BP.LineLiesOnSidePlane(l))
                        {
                            CutPosition cutPosition = beamM.BP.FindPositionByNormal(plane.Normal);
                            result.Add(new ConnectedParsedBeamInfo(other, cutPosition, l));
                        }
                    }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
            return result;
        }
    }
}
