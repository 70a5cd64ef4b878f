/*
 * Unions an element's solids in the order the extractor returns them. Unlike the sorting
 * extractor, the first solid is the base, only solids whose absolute volume is zero are dropped,
 * and a failing union is not caught. The result is either empty or holds one solid.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Utilities;

using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class JoinedSolidExtractorIFC : ISolidExtractor {
    public List<Solid> Get(Element e, Transform t, Func<Element, Transform, List<Solid>> solidExtractor) {
        List<Solid> result = [];

        if (e == null || solidExtractor == null) return result;

        List<Solid> solids = solidExtractor(e, t);

        if (CollectionUtils.IsNullOrEmptyIList(solids)) return result;

        // Math.Abs keeps solids with negative volume.
        solids?.RemoveAll(x => Math.Abs(x.Volume).IsLessOrEqual(0));

        if (solids.Count <= 0) return result;

        Solid baseSolid = solids[0];
        for (int i = 1; i < solids.Count; i++) {
            baseSolid = BooleanOperationsUtils.ExecuteBooleanOperation(baseSolid, solids[i], BooleanOperationsType.Union);
        }

        result.Add(baseSolid);

        return result;
    }
}
