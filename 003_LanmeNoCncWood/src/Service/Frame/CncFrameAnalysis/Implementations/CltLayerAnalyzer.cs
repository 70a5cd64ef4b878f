/*
 * Builds a parsed cross-laminated timber layer from one frame layer. The layer object is created
 * from the FrameLayerM and copies its index and virtual flag. Its beams and sheets are then filled
 * by the two injected analyzers, both given the same args. If either analyzer is null, its list
 * stays null. If anything throws, Provide returns null rather than a partly filled layer.
 */
using System;
using System.Linq;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;


namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations
{
    public class CltLayerAnalyzer : ICltLayerAnalyzer
    {
        private DocumentContainer _docH;
        private readonly FrameMembersAnalyzer.IBeamsOperationsAnalyzer _parsedBeamsOperationsAnalyzer;
        private readonly FrameMembersAnalyzer.ISheatsOperationsAnalyzer _parsedSheatsOperationsAnalyzer;

        public CltLayerAnalyzer(DocumentContainer docH, FrameMembersAnalyzer.IBeamsOperationsAnalyzer parsedBeamsOperationsAnalyzer, FrameMembersAnalyzer.ISheatsOperationsAnalyzer parsedSheatsOperationsAnalyzer)
        {
            _docH = docH;
            _parsedBeamsOperationsAnalyzer = parsedBeamsOperationsAnalyzer;
            _parsedSheatsOperationsAnalyzer = parsedSheatsOperationsAnalyzer;
        }

        public IParsedLayer Provide(BeamsLayerAnalyzerArgs item)
        {
            try
            {
                var parsedLayer = ParsedLayerCLT.Create(item.Layer);
                parsedLayer.LayerIndex = item.Layer.LayerIndex;
                parsedLayer.IsVirtual = item.Layer.IsVirtual;
                // ToList enumerates each analyzer's result here, inside the try, so an error
                // raised during enumeration is caught as well.
                parsedLayer.ParsedBeams = _parsedBeamsOperationsAnalyzer?.Provide(item)?.ToList();
                parsedLayer.Sheets = _parsedSheatsOperationsAnalyzer?.Provide(item)?.ToList();
                return parsedLayer;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError(e.ToString());
                return default;
            }
        }
    }
}
