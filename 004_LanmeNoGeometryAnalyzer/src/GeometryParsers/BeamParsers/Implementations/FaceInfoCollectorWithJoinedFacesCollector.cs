/*
 * Gathers face infos from the solids, then drops those with zero area and those that are Hermite
 * or ruled faces. JoinedFacesInfo.CollectJoinedFaces runs on the filtered list, so the dropped
 * faces take no part in it.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class FaceInfoCollectorWithJoinedFacesCollector : IValueProvider<List<Solid>, List<FaceInfo>> {
    public List<FaceInfo> Provide(List<Solid> solids) {
        var faceInfos = FaceInfo.GetFacesAll(solids);
        faceInfos.RemoveAll(x => x.F.Area.IsDoublesEqual(0) || x.F is HermiteFace || x.F is RuledFace);
        JoinedFacesInfo.CollectJoinedFaces(faceInfos);
        return faceInfos;
    }
}
