/*
 * Contract for a rafter position analyzer. The beam source, filter, connection collector, parser
 * and parameter writer are all settable, and CalculatePositions runs the whole pass and reports
 * success as a bool.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.BeamPositionAnalyzer;

public interface IBeamsPositionAnalyzer {
    IValueProvider<Document,List<Element>> BeamsProvider { get; set; }
    IFilter<Element> MultiFilter { get; set; }
    IConnectedParsedBeamsCollector ConnectedBeamsCollector { get; set; }
    /// <summary>
    /// The parser must carry a MarkingCollector.
    /// </summary>
    IBeamParserWithMarkingCollector BeamsParser { get; set; }
    IValueGeterAndSetter<Element,Parameter,object> PostionParameterProvider { get;set;}
    bool CalculatePositions();
}
