/*
 * Marks each connected beam whose lc line has an end lying on this beam's lc line, within a
 * tolerance of 0.001. The marking point is that end. The face is this beam's side plane that makes
 * the smallest angle with the direction from that end toward the other end, which is the side the
 * connected beam leaves from. That plane's normal gives the position, and None, Left and Right are
 * discarded. Unlike the other collectors, nothing here catches exceptions.
 */
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors
{
    public class MarkingInfoPointCollectorLineBased : IMarkingInfoCollector
    {
        public List<MarkingInfo> CalculateBeamMarkings(IParsedBeam parsedBeam)
        {
            var markings = new List<MarkingInfo>();
            if (!parsedBeam.ConnectedBeams.IsNullOrEmptyIList())
            {
                // Iterate by lc curves of parsed beam and connected beam, find intersecting line of curves
                // and based on this line center point and intersecting plane define marking

                var beamAlcCurve = parsedBeam.LC_by_Solids;
                foreach (var connected in parsedBeam.ConnectedBeams)
                {
                    var connectedLc = connected.Beam.LC_by_Solids;

                    var startPoint = connectedLc.GetEndPoint(0);
                    var endPoint = connectedLc.GetEndPoint(1);

                    XYZ markingPoint = null;
                    Plane intersectingPlane = null;

                    // The start end is tested first, so when both ends lie on the curve the start
                    // is used.
                    if (beamAlcCurve.IsOnCurve(startPoint, 0.001))
                    {
                        markingPoint = startPoint;
                        // Example: with start (0,0,0) on the curve and end (0,3,0), dir is +Y, and
                        // the side plane closest in angle to +Y is chosen.
                        var dir = VectorUtils.GetVector(startPoint, endPoint);
                        intersectingPlane = parsedBeam.BP.FindSidePlaneBySmallestAngleToDir(dir);
                    }
                    else if (beamAlcCurve.IsOnCurve(endPoint, 0.001))
                    {
                        markingPoint = endPoint;
                        var dir = VectorUtils.GetVector(endPoint, startPoint);
                        intersectingPlane = parsedBeam.BP.FindSidePlaneBySmallestAngleToDir(dir);
                    }
                    // Connected beams with neither end on this beam's lc line, or with no matching
                    // side plane, get no marking.
                    if (markingPoint != null && intersectingPlane != null)
                    {
                        var markPosition = parsedBeam.BP.FindPositionByNormal(intersectingPlane.Normal);

                        // Only positions other than None, Left and Right produce a marking.
                        if (markPosition != CutPosition.None
                            && markPosition != CutPosition.Left && markPosition != CutPosition.Right)
                        {

                            markings.Add(new MarkingInfo()
                            {
                                MarkedUID = connected.Beam.E.UniqueId,
                                Point = markingPoint,
                                Position = markPosition
                            });
                        }
                    }
                }
            }
            return markings;
        }
    }
}
