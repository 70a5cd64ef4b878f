/*
 * Parses a brick layer of a frame into a ParsedLayerBricks. The constructor builds one beam parser
 * provider, using a 180-degree-rotated right adjuster in all three adjuster slots, and wraps it in
 * a BricksOperationsAnalyzer. Provide then creates the result from the layer, copies its index and
 * virtual flag, and appends the bricks that analyzer returns.
 */
using System.Collections.Generic;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BrickParsers;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations
{
    public class BrickLayerAnalyzer : IBrickLayerAnalyzer, IValueProvider<BeamsLayerAnalyzerArgs, IParsedLayer>
    {
        /// <summary>
        /// Turns layer arguments into parsed bricks; it is set once in the constructor and shared
        /// by every Provide call.
        /// </summary>
        IValueProvider<BeamsLayerAnalyzerArgs, IEnumerable<IParsedBrick>> _parsedBrickProvider;

        public BrickLayerAnalyzer(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig, IBeamsOperationsAnalyzer parsedBeamsOperationsAnalyzer)
        {
            var beamParserProvider = new BeamParserProviderByMemberWithHostFrameVectors(
                 docH,
                 frameAnalyzerConfig,
                 new BeamPositionVectorsByFrameRightAdjusterRotated180(),
                 new BeamPositionVectorsByFrameRightAdjusterRotated180(),
                 new BeamPositionVectorsByFrameRightAdjusterRotated180());

            _parsedBrickProvider = new BricksOperationsAnalyzer(docH, beamParserProvider);
        }

        public IParsedLayer Provide(BeamsLayerAnalyzerArgs item)
        {
            var result = ParsedLayerBricks.Create(item.Layer);

            result.LayerIndex = item.Layer.LayerIndex;
            result.IsVirtual = item.Layer.IsVirtual;

            // A fresh argument object carries the same frame, layer and nailing-free zone
            // elements, so the zone data reaches the brick parser unchanged.
            var parsedBricks = _parsedBrickProvider.Provide(new BeamsLayerAnalyzerArgs(item.ParsedFrame, item.Layer, item.NailingFreeZoneElements));
            result.Bricks.AddRange(parsedBricks);

            return result;
        }
    }
}
