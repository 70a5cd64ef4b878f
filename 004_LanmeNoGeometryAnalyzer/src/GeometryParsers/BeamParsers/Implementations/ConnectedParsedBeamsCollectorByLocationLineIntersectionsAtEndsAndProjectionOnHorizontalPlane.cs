/*
 * Runs the same endpoint-on-curve test as the plain version, but on the projections of both
 * location curves onto the horizontal plane through the origin. Beams at different elevations can
 * therefore match when one's end meets the other's curve in plan view. beamM's projection is
 * computed once, before the loop, and each other beam's projection is computed inside it.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;

using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEndsAndProjectionOnHorizontalPlane : IConnectedParsedBeamsCollector {
    public List<ConnectedParsedBeamInfo> CollectConnectedBeams(IParsedBeam beamM, List<IParsedBeam> otherBeams) {
        List<ConnectedParsedBeamInfo> result = [];
        Curve lineOfBeamM = beamM.LC_by_Solids;
        // Its normal is the Z axis, so projecting onto it flattens every curve to Z = 0.
        var worldPlane = PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero);
        var xy_LineOfBeamM = lineOfBeamM.CurveProjectionOnPlane(worldPlane);

        foreach (var beamOther in otherBeams) {
            if (beamOther.E.UniqueId == beamM.E.UniqueId) continue;
            Curve lineOfBeamOther = beamOther.LC_by_Solids;
            var xy_LineOfBeamOther = lineOfBeamOther.CurveProjectionOnPlane(worldPlane);

            // Skips the beam if it is parallel to beamM either in plan or in 3D. For example, two
            // beams that run the same way in plan but slope differently are still skipped.
            if (xy_LineOfBeamM.AreParallel(xy_LineOfBeamOther) || lineOfBeamM.AreParallel(lineOfBeamOther)) continue;

            var xy_StartPointOfBeamOther = xy_LineOfBeamOther.GetEndPoint(0);
            var xy_EndPointOfBeamOther = xy_LineOfBeamOther.GetEndPoint(1);

            // Only the projected points are tested, so any difference in height between the beams
            // is ignored here.
            if (xy_LineOfBeamM.IsOnCurve(xy_StartPointOfBeamOther) || xy_LineOfBeamM.IsOnCurve(xy_EndPointOfBeamOther)) {
                result.Add(new ConnectedParsedBeamInfo(beamOther));
            } 
        }

        return result;
    }
}
