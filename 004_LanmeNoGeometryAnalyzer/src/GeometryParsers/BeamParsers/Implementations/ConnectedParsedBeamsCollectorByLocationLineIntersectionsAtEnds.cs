/*
 * Collects the other parsed beams whose start or end point lies on beamM's location curve, with
 * both curves taken from the solids. Beams that are parallel to beamM are skipped before the
 * endpoint test. A beam is added at most once, and it is added whether one or both of its ends lie
 * on beamM's curve.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;

using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEnds : IConnectedParsedBeamsCollector {
    public List<ConnectedParsedBeamInfo> CollectConnectedBeams(IParsedBeam beamM, List<IParsedBeam> otherBeams) {
        List<ConnectedParsedBeamInfo> result = [];
        var lineOfBeamM = beamM.LC_by_Solids;
        foreach (var beamOther in otherBeams) {
            if (beamOther.E.UniqueId == beamM.E.UniqueId) continue;
            Curve lineOfBeamOther = beamOther.LC_by_Solids;
            // Because of this check, a collinear beam whose end touches or overlaps beamM's curve
            // is never returned.
            if (lineOfBeamM.AreParallel(lineOfBeamOther)) continue;
            var startPointOfBeamOther = lineOfBeamOther.GetEndPoint(0);
            var endPointOfBeamOther = lineOfBeamOther.GetEndPoint(1);
            if (lineOfBeamM.IsOnCurve(startPointOfBeamOther) || lineOfBeamM.IsOnCurve(endPointOfBeamOther)) {
                result.Add(new ConnectedParsedBeamInfo(beamOther));
            }
        }
        return result;
    }
}
