/*
 * Describes one exportable frame: its host element or assembly hosts, its layers and main layer,
 * frame vectors, frame-level cuts, a transform, and settings such as the analyzer configuration,
 * flip state and rounding precision. Layers and cuts can be replaced as a list or appended one at
 * a time. SetFrameVectors returns the frame itself for chaining. IParsedHost exposes this frame
 * through its Frame property and repeats ExportFlipped and GetRoundingPrecision.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame;

public interface ICncFrame
{
    CncFrameHostType CncFrameType { get; }
    FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }
    bool ExportFlipped { get; }
    List<Element> FrameAllParts { get; }
    List<Element> FrameAllFramings { get; }
    /// <summary>
    /// Holds a list of geometry objects for each entry, and the whole outer list can be replaced.
    /// </summary>
    List<List<GeometryObject>> HostedGeometryObjects { get; set; }

    /// <summary>
    /// Returns the same HostType enum that IFolderCreator takes as ExportedHostType.
    /// </summary>
    HostType GetExportedHostType();
    void SetHostElement(Element e);
    void SetAssemblyHostElements(List<Element> assemblyHostElements);
    Element GetHostElement();
    List<Element> GetAssemblyHostElements();
    List<FrameLayerM> GetLayers();
    void SetLayers(List<FrameLayerM> layers);
    void AddLayer(FrameLayerM layer);
    FrameLayerM GetMainLayer();

    ICncFrame SetFrameVectors(FrameVectors frameVectors);

    FrameVectors GetFrameVectors();
    void AddFrameCut(ICut cut);
    void AddFrameCuts(List<ICut> cuts);
    List<ICut> GetFrameCuts();
    double CalculateThickness();
    void SetFrameTransform(Transform tr);
    Transform GetAppliedTransform();
    bool IsCltPanels();
    int GetRoundingPrecision();
}
