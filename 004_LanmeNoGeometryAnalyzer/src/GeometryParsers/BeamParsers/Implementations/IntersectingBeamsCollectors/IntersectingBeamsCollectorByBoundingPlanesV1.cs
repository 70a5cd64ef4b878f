using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors
{
    /// <summary>
    /// Intersecting beam is the one is not parallel to lc line and it intersects
    /// Beam plane pair which is parallell to lc line
    ///  
    /// </summary>
    public class IntersectingBeamsCollectorByBoundingPlanesV1 : IConnectedParsedBeamsCollector
    {
        public List<ConnectedParsedBeamInfo> CollectConnectedBeams(IParsedBeam beamM, List<IParsedBeam> otherBeams)
        {
            var intersectingBeams = new List<ConnectedParsedBeamInfo>();
            try
            {
                var beamLc = beamM.LC_by_Solids;

                foreach (var other in otherBeams)
                {
                    if (other.E.UniqueId != beamM.E.UniqueId)
                    {
                        var lc_other = other.LC_by_Solids;

                        // Skip only beams which are parallel and intersecting at the same time
                        if (!beamLc.AreParallel(lc_other, 0.01) || !lc_other.IsCurvesIntersectingInAnyWay(beamLc))
                        {
                            var pair = FindIntersectingSidePair(beamM, other);
                            if (!pair.IsNullOrEmptyIList())
                            {
                                intersectingBeams.Add(new ConnectedParsedBeamInfo(other));
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return intersectingBeams;
        }

        public static List<Tuple<CutPosition, Plane, XYZ>> FindIntersectingSidePair(IParsedBeam beamM, IParsedBeam other)
        {
            try
            {
                var otherLc_by_Solid = other.LC_by_Solids;
                var otherLcLines = other.BP.BoundarySideLines;

                // First look if lc by solidd of other intersecting with this beam
                otherLcLines.Insert(0, otherLc_by_Solid);

                // Otherwise go to sides and look for intersections
                foreach (var otherLine in otherLcLines)
                {
                    var intersectingPlanes = beamM.BP.FindIntersectingPlanes(otherLine, true, false, true);
                    // Only if point is on line and point is intersecting 2 sides - then it is intersecting beam
                    if (!intersectingPlanes.IsNullOrEmptyIList() && intersectingPlanes.Count == 2
                        && CheckIfForSidesPairs(intersectingPlanes))
                    {
                        return intersectingPlanes;
                    }
                }
            }
            catch
            {
                throw;
            }
            return null;
        }

        private static bool CheckIfForSidesPairs(List<Tuple<CutPosition, Plane, XYZ>> intersectingPlanes)
        {
            if (intersectingPlanes.Any(x => x.Item1 == CutPosition.TableSide)
               && intersectingPlanes.Any(x => x.Item1 == CutPosition.TopSide))
            {
                return true;
            }

            if (intersectingPlanes.Any(x => x.Item1 == CutPosition.FenceOpSide)
               && intersectingPlanes.Any(x => x.Item1 == CutPosition.FenceSide))
            {
                return true;
            }
            return false;
        }
    }
}
