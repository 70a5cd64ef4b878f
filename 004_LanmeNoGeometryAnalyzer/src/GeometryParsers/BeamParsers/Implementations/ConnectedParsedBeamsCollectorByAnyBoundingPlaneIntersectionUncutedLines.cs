/*
 * Finds the beams connected to a beam by their uncut lines: another beam counts as connected when
 * its location line (as modelled, before any cut; the line by solids when it has none) crosses
 * any of the beam's bounding planes at a point inside the beam's bounds. The first such plane
 * gives the position of the connection.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines : IConnectedParsedBeamsCollector
{
    public List<ConnectedParsedBeamInfo> CollectConnectedBeams(IParsedBeam beamM, List<IParsedBeam> otherBeams)
    {
        List<ConnectedParsedBeamInfo> result = [];
        if (beamM?.BP == null || otherBeams == null)
        {
            return result;
        }

        foreach (var beamOther in otherBeams)
        {
            if (beamOther?.E == null || beamOther.E.UniqueId == beamM.E.UniqueId) continue;
            Curve uncutLine = (beamOther.E.Location as LocationCurve)?.Curve ?? beamOther.LC_by_Solids;
            if (uncutLine == null) continue;
            var hit = beamM.BP.FindIntersectingPlanes(uncutLine, true).FirstOrDefault();
            if (hit != null)
            {
                result.Add(new ConnectedParsedBeamInfo(beamOther, hit.Item1, uncutLine));
            }
        }

        return result;
    }
}
