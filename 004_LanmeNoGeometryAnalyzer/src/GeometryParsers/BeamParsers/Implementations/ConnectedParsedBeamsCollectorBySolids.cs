/*
 * Keeps each other beam that has a proximity solid around one of its ends intersecting beamM's
 * element. The two solids are made at the start and end points of the beam's location curve. Their
 * sizes come from the beam's height and width, each divided by 1.5. Both solids are stored in the
 * beam's AdditionalCachedProperties, so later calls reuse them for as long as that dictionary
 * holds them. The direction matters: the test is whether beamM passes through another beam's end
 * zone, not the other way round.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;

using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class ConnectedParsedBeamsCollectorBySolids : IConnectedParsedBeamsCollector {
    public List<ConnectedParsedBeamInfo> CollectConnectedBeams(IParsedBeam beamM, List<IParsedBeam> otherBeams) {
        List<ConnectedParsedBeamInfo> result = [];
        foreach (var trueOther in otherBeams) {
            if (trueOther.E.UniqueId == beamM.E.UniqueId) continue;

            // A cached entry is reused only when it exists and is a non-null Solid. Otherwise a
            // new cylinder is built; for example, a height of 0.9 and a width of 0.3 give
            // arguments of 0.6 and 0.2.
            var solidStart = trueOther.AdditionalCachedProperties.ContainsKey("proximityStart")
                && trueOther.AdditionalCachedProperties["proximityStart"] as Solid != null
                ? trueOther.AdditionalCachedProperties["proximityStart"] as Solid
                : trueOther.LC_by_Solids.GetEndPoint(0).GetProximityCylinder(trueOther.H_by_Solids / 1.5, trueOther.W_by_Solids / 1.5);

            var solidEnd = trueOther.AdditionalCachedProperties.ContainsKey("proximityEnd")
                && trueOther.AdditionalCachedProperties["proximityEnd"] as Solid != null
                ? trueOther.AdditionalCachedProperties["proximityEnd"] as Solid
                : trueOther.LC_by_Solids.GetEndPoint(1).GetProximityCylinder(trueOther.H_by_Solids / 1.5, trueOther.W_by_Solids / 1.5);

            // The values are written back even when they came from the cache, which keeps both
            // keys filled for the next call.
            trueOther.AdditionalCachedProperties["proximityStart"] = solidStart;
            trueOther.AdditionalCachedProperties["proximityEnd"] = solidEnd;

            ElementIntersectsSolidFilter filterStart = new ElementIntersectsSolidFilter(solidStart);
            ElementIntersectsSolidFilter filterEnd = new ElementIntersectsSolidFilter(solidEnd);

            // Either end zone is enough, so a beam touching beamM at only one end is still
            // collected.
            var bothFilters = new LogicalOrFilter(filterStart, filterEnd);

            if (bothFilters.PassesFilter(beamM.E)) {
                result.Add(new ConnectedParsedBeamInfo(trueOther));
            }
        }

        return result;
    }
}
