/*
 * Finds the other parsed beams that meet beamM at an end of their location curve. For each such
 * end, it asks beamM's document for structural framing elements that contain that point, within a
 * tolerance of 0.01 and with a list holding only beamM's id. An end counts only when that query
 * returns elements and every one of them is beamM. The start point is tested first, and the end
 * point is tested only if the start did not already match.
 */
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class ConnectedParsedBeamsCollectorByBoundingBox : IConnectedParsedBeamsCollector {
    public List<ConnectedParsedBeamInfo> CollectConnectedBeams(IParsedBeam beamM, List<IParsedBeam> otherBeams) {
        List<ConnectedParsedBeamInfo> result = [];
        foreach (var otherBeam in otherBeams) {
            // Skips beamM itself in case it also appears in otherBeams.
            if (otherBeam.E.UniqueId == beamM.E.UniqueId) continue;


            var bb = beamM.E.get_BoundingBox(null);


            var p1_of_od = otherBeam.LC_by_Solids.GetEndPoint(0);
            var p2_of_od = otherBeam.LC_by_Solids.GetEndPoint(1);



            var s = new List<ElementId>() {
                beamM.E.Id,
            };

            var collector_by_p1 = beamM.E.Document.GetFilteredElementCollectorByPointContains(p1_of_od, 0.01, s)
                .OfCategory(BuiltInCategory.OST_StructuralFraming)
                .Cast<FamilyInstance>().ToList();


            // An empty or null result means no framing element holds this point, so the start
            // point gives no match.
            if (!CollectionUtils.IsNullOrEmptyIList(collector_by_p1)) {
                // If any framing element other than beamM also contains the point, this end is not
                // credited to beamM.
                if (collector_by_p1.All(x => x.UniqueId == beamM.E.UniqueId)) {
                    result.Add(new ConnectedParsedBeamInfo(otherBeam));
                    // Moves on to the next beam so that a beam matching at both ends is added only
                    // once.
                    continue;
                }
            }


            var collector_by_p2 = beamM.E.Document.GetFilteredElementCollectorByPointContains(p2_of_od, 0.01, s)
                .OfCategory(BuiltInCategory.OST_StructuralFraming)
                .Cast<FamilyInstance>()
                .ToList();

            // Same rule as the start point; a match here is the last chance for this beam.
            if (!CollectionUtils.IsNullOrEmptyIList(collector_by_p2)) {
                if (collector_by_p2.All(x => x.UniqueId == beamM.E.UniqueId)) {
                    result.Add(new ConnectedParsedBeamInfo(otherBeam));
                }
            }
        }

        return result;
    }
}
