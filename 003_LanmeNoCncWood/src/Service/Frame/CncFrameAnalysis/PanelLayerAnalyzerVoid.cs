/*
 * Stands in as a panel-layer analyzer that does no analysis. It returns a ParsedLayerVoid built
 * from the given layer without looking at parts, cuts or geometry. DocH and
 * BoundaryPointsCalculator can be set, but Analyze never reads them.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public class PanelLayerAnalyzerVoid : IPanelLayerAnalyzer
    {
        public DocumentContainer DocH { get; set; }
        public IParsedElementBoundaryPointsCalculatorByFrame BoundaryPointsCalculator { get; set; }
        
        /// <summary>
        /// The frame and the configuration are ignored, so the result depends on the layer alone.
        /// </summary>
        public IParsedLayer Analyze(IParsedHost parsedFrame, FrameLayerM layer, FrameAnalyzerConfiguration FrameAnalyzerConfig)
        {
            return ParsedLayerVoid.Create(layer);
        }

    }
}
