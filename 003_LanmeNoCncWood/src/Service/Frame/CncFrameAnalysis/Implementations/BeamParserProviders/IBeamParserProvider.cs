/*
 * Picks a beam parser for the given provider arguments; IBeamsOperationsAnalyzer accepts a
 * provider of this type.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;

public interface IBeamParserProvider
{
	IBeamParserBase Provide(BeamParserProviderArgs args);
}
