/*
 * Computes an element's boundary points relative to a parsed host; the result type is the one
 * IParsedLayer stores for its internal and external boundary points.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

public interface IParsedElementBoundaryPointsCalculatorByFrame
{
	BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedElement item);
}
