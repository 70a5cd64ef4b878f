/*
 * Turns one frame layer into a parsed layer. It creates a framing parsed layer, or a siding parsed
 * layer for siding layers, copies the layer index and the virtual flag, and fills the parsed beams
 * from the injected beams-operations analyzer. The analyzer can be read and replaced after
 * construction, and a replacement applies to later Provide calls.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

public class BeamsLayerAnalyzer : IBeamsLayerAnalyzer
{
    private IBeamsOperationsAnalyzerBase _parsedBeamsOperationsAnalyzer;

    private DocumentContainer _docH { get; set; }

    public BeamsLayerAnalyzer(DocumentContainer docH, IBeamsOperationsAnalyzerBase parsedBeamsOperationsAnalyzer)
    {
        _docH = docH;
        _parsedBeamsOperationsAnalyzer = parsedBeamsOperationsAnalyzer;
    }

    public IParsedLayer Provide(BeamsLayerAnalyzerArgs item)
    {
        // A framing layer is created first and replaced when the layer is siding, so the siding
        // check decides the final type.
        IParsedFramingLayer parsedFramingLayer = ParsedFaramingLayer.Create(item.Layer);

        if (item.Layer.IsSidingLayer())
        {
            parsedFramingLayer = ParsedSidingLayer.Create(item.Layer);
        }

        parsedFramingLayer.LayerIndex = item.Layer.LayerIndex;
        parsedFramingLayer.IsVirtual = item.Layer.IsVirtual;

        // A new args object carries the same frame, layer and nailing-free zone elements on to the
        // analyzer.
        parsedFramingLayer.ParsedBeams.AddRange(_parsedBeamsOperationsAnalyzer.Provide(new BeamsLayerAnalyzerArgs(item.ParsedFrame, item.Layer,
            item.NailingFreeZoneElements)));
        return parsedFramingLayer;
    }

    public IBeamsOperationsAnalyzerBase GetParsedBeamsWithCutsProvider()
    {
        return _parsedBeamsOperationsAnalyzer;
    }

    public void SetParsedBeamsWithCutsProvider(IBeamsOperationsAnalyzerBase parsedBeamsOperationsAnalyzer)
    {
        _parsedBeamsOperationsAnalyzer = parsedBeamsOperationsAnalyzer;
    }
}
