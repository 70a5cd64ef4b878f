/*
 * Adds a marking collector to the base beam parser contract.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IBeamParserWithMarkingCollector : IBeamParserBase
{
    IMarkingInfoCollector MarkingCollector { get; set; }
}
