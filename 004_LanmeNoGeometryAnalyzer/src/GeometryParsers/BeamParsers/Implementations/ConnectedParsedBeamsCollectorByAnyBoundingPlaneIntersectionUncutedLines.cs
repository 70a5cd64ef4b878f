/*
 * Finds the beams connected to a beam by where their lines meet its bounding planes as they were
 * before any cut (BPInitial, else BP): a beam whose line meets one of the planes is connected there,
 * and the plane's position (Left/Right for the ends) tells on which side. Given true, only meeting
 * points inside the beam's bounds count.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines : IConnectedParsedBeamsCollector
{
    private readonly bool _onlyInsideBounds;

    public ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(bool onlyInsideBounds = false)
    {
        _onlyInsideBounds = onlyInsideBounds;
    }

    public List<ConnectedParsedBeamInfo> CollectConnectedBeams(IParsedBeam beamM, List<IParsedBeam> otherBeams)
    {
        List<ConnectedParsedBeamInfo> result = new List<ConnectedParsedBeamInfo>();
        var bp = beamM?.BPInitial ?? beamM?.BP;
        if (bp == null || otherBeams == null) return result;
        foreach (var otherBeam in otherBeams)
        {
            if (otherBeam?.LC_by_Solids == null || otherBeam.E?.UniqueId == beamM.E?.UniqueId) continue;
            var hits = bp.FindIntersectingPlanes(otherBeam.LC_by_Solids, _onlyInsideBounds);
            if (hits.Count > 0)
            {
                result.Add(new ConnectedParsedBeamInfo(otherBeam, hits[0].Item1, otherBeam.LC_by_Solids));
            }
        }
        return result;
    }
}
