/*
 * Wraps a beam with cuts and its reference points, forwarding Cuts and BP to the wrapped beam.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class ParsedBeamWithCutsAndReferences
{
    public IParsedBeamWithCuts ParsedBeam { get; set; }
    public IEnumerable<PointAndReferenceEdgeFaceInfo> AllReferences { get; set; }
    /// <summary>
    /// Reading never yields null: a null or empty list gives a fresh empty list, so items added to
    /// that list are not stored. Setting throws if ParsedBeam is null.
    /// </summary>
    public List<ICut> Cuts
    {
        get
        {
            if (CollectionUtils.IsNullOrEmptyIList(ParsedBeam?.Cuts))
            {
                return new List<ICut>();
            }
            return ParsedBeam?.Cuts;
        }
        set
        {
            ParsedBeam.Cuts = value;
        }
    }
    public BoundingPlanes BP
    {
        get
        {
            return ParsedBeam?.ParsedBeam?.BP;
        }
        // Unlike the getter, setting needs both nested beams to be non-null.
        set
        {
            ParsedBeam.ParsedBeam.BP = value;
        }
    }
}
