/*
 * Builds point markings on a beam from two lists that are already filled on the parsed beam: its
 * connected beams and its intersecting beams. A connected beam is marked where its lc line crosses
 * one of this beam's side planes, taking the crossing closest to the middle of that lc line. An
 * intersecting beam that is also connected is skipped. For any other intersecting beam, the point
 * is the middle of its centre curve; if that is null, the point comes from where its lc line
 * crosses the bounding side planes. Connected-beam markings come first in the result, and an
 * exception for one beam only drops that beam's marking.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors
{
    public class MarkingInfoPointCollectorBoundingPlanesBased : IMarkingInfoCollector
    {
        public  List<MarkingInfo> CalculateBeamMarkings(IParsedBeam parsedBeam)
        {
            var markings = new List<MarkingInfo>();

            // Find Markings to connected beams
            markings.AddRange(CalculateMarkingsForConnectedBeams(parsedBeam));

            // Find markings to intersecting beams
            markings.AddRange(CalculateMarkingsForIntersectingBeams(parsedBeam));

            return markings;
        }

        private IEnumerable<MarkingInfo> CalculateMarkingsForConnectedBeams(IParsedBeam parsedBeam)
        {
            var markings = new List<MarkingInfo>();
            try
            {
                if (!parsedBeam.ConnectedBeams.IsNullOrEmptyIList())
                {
                    foreach (var connected in parsedBeam.ConnectedBeams)
                    {
                        try
                        {
                        // Side planes that the connected beam's lc line crosses; the intersection
                        // is computed again below to keep each point with its plane.
                        var planesIntersecting = parsedBeam.BP.SidePlanes
                            .FindAll((x) => connected.Beam.LC_by_Solids.CurvePlaneIntersection(x, false) != null);

                        if (!planesIntersecting.IsNullOrEmptyIList())
                        {
                            var planesAndPoints = new List<Tuple<XYZ, Plane>>();
                            planesIntersecting.ForEach((plane) =>
                            {
                                planesAndPoints.Add(new Tuple<XYZ, Plane>(connected.Beam.LC_by_Solids.CurvePlaneIntersection(plane, false), plane));
                            });

                            // Order by distance from lc center - 
                            // To avoid the situation when multiple plans intersect the other beam - there is still need only closest to center
                            // Eg: Top plane, and plane closer to the middle
                            var lcMid = connected.Beam.LC_by_Solids.GetMiddlePointOfCurve();
                            // Example: for an lc line from (0,0,0) to (10,0,0), the midpoint is
                            // (5,0,0); crossings at (1,0,0) and (4,0,0) are 4 and 1 away, so the
                            // plane hit at (4,0,0) is chosen.
                            planesAndPoints = planesAndPoints.OrderBy(x => x.Item1.DistanceTo(lcMid)).ToList();

                            var planeAndPoint = planesAndPoints.FirstOrDefault();
                            if (planeAndPoint != null)
                            {
                                // The position comes from the chosen plane's normal; unlike the
                                // other collectors, None, Left and Right are not filtered out
                                // here.
                                var position = parsedBeam.BP.FindPositionByNormal(planeAndPoint.Item2.Normal);

                                markings.Add(new MarkingInfo()
                                {
                                    MarkedUID = connected.Beam.E.UniqueId,
                                    Point = planeAndPoint.Item1,
                                    Position = position
                                });
                            }
                        }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {

            }
            return markings;
        }

        private IEnumerable<MarkingInfo> CalculateMarkingsForIntersectingBeams(IParsedBeam parsedBeam)
        {
            var markings = new List<MarkingInfo>();
            try
            {
                if (!parsedBeam.IntersectingBeams.IsNullOrEmptyIList())
                {
                    foreach (var connected in parsedBeam.IntersectingBeams)
                    {
                        try
                        {
                            // If there is allready marking based on connected beams - skip and parse only otheres
                            if (parsedBeam.ConnectedBeams?.Any(x=>x.Beam.E.UniqueId == connected.Beam.E.UniqueId) == true)
                            {
                                continue;
                            }

                            // The middle of the intersecting beam's centre curve is used first;
                            // the side-plane route below runs only when this is null.
                            XYZ markingPoint = connected.CenterCurve.GetMiddlePointOfCurve();
                            if (markingPoint == null)
                            {
                                Plane leftSidePlane = null;
                                Plane rightSidePlane = null;
                                // The side planes bounding the face at the intersecting beam's
                                // stored position clip its lc line.
                                parsedBeam.BP.FindLeftRightSidePlanesForCutPossition(connected.Position, ref leftSidePlane, ref rightSidePlane);

                                var leftPoint = connected.Beam.LC_by_Solids.CurvePlaneIntersection(leftSidePlane, true);
                                var rightPoint = connected.Beam.LC_by_Solids.CurvePlaneIntersection(rightSidePlane, true);
                                // Both crossings give their midpoint and a left crossing alone
                                // gives itself; with only a right crossing there is no point and
                                // no marking.
                                if (leftPoint != null)
                                {
                                    // Take as a point LC point projecton on through side plane
                                    markingPoint = rightPoint != null ? PointUtils.GetMiddlePoint(leftPoint, rightPoint) : leftPoint;
                                }
                            }

                            if (markingPoint != null)
                            {
                                // The position is the one stored with the intersecting beam, not
                                // one derived from a plane.
                                markings.Add(new MarkingInfo()
                                {
                                    MarkedUID = connected.Beam.E.UniqueId,
                                    Point = markingPoint,
                                    Position = connected.Position
                                });
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {

            }
            return markings;
        }
    }
}
