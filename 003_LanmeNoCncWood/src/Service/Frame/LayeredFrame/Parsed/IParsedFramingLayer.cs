/*
 * A parsed layer of beams: it holds the parsed beams with their cuts and exposes the layer's
 * modules, its opening modules, and separately placed top studs, which need a Revit document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

public interface IParsedFramingLayer : IParsedLayer
{
    List<IParsedBeamWithCuts> ParsedBeams { get; set; }
    List<FrameLayerModule> GetModules();
    List<FrameLayerModule> GetLayerFrameOpeningsModules();
    List<Element> GetAllSeparatelyPlacedTopStuds(Document doc);
}
