/*
 * The saw operations of a parsed beam: the list of its cuts, so clearing it leaves the beam
 * without them.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace LanmeNo.GeometryAnalyzer.GeometryCut.PartParsers;

public class SawOperationsInfo
{
    public List<ICut> SawOperations { get; }

    public SawOperationsInfo(List<ICut> sawOperations)
    {
        SawOperations = sawOperations;
    }
}
