/*
 * Merges an element's solids into one union solid. If the element or the extractor is null, or no
 * solid has positive volume, it returns an empty list; otherwise the list holds exactly one solid.
 * The solids are ordered by descending volume, and each one is unioned into the largest in turn. A
 * union that throws is skipped, so that solid is left out of the result.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Utilities;

using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class JoinedSolidExtractor : ISolidExtractor {
    public List<Solid> Get(Element e, Transform t, Func<Element, Transform, List<Solid>> solidExtractor) {
        List<Solid> result = [];

        if (e == null || solidExtractor == null) return result;

        List<Solid> solids = solidExtractor(e, t);

        if (CollectionUtils.IsNullOrEmptyIList(solids)) return result;

        // Solids with zero or negative volume are removed before merging, because they add nothing
        // to the union.
        solids?.RemoveAll(x => x.Volume.IsLessOrEqual(0));

        if (CollectionUtils.IsNullOrEmptyIList(solids)) return result;

        // Sorting makes the largest solid the base for the union.
        solids = solids.OrderByDescending(s => s.Volume).ToList();
        Solid baseSolid = solids[0];
        for (int i = 1; i < solids.Count; i++) {
            try {
                baseSolid = BooleanOperationsUtils.ExecuteBooleanOperation(baseSolid, solids[i], BooleanOperationsType.Union);
            } catch {
                continue;
            }
        }

        result.Add(baseSolid);

        return result;
    }
}
