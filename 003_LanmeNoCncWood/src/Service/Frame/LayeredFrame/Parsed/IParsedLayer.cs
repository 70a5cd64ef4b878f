/*
 * One analyzed layer of a host: its identity and index, virtual and flip flags, sills and
 * free-nailing-zone elements, hosted cuts, reference planes, bounding planes and size, boundary
 * points on both faces, and a profile contour. Its methods reach back to the underlying frame
 * layers and configuration for component types, layer type, material, function, thickness and
 * name. Paneling and siding layers extend it with sheets, nailing, glue lines and trimming
 * profiles.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

public interface IParsedLayer
{
    string Uid { get; }
    int LayerIndex { get; set; }
    /// <summary>
    /// Read-only, while IsVirtual below it is settable, so the two flags can differ.
    /// </summary>
    bool IsVirtualByCompoundLayerStructureInfo { get; }
    bool IsVirtual { get; set; }
    bool ExportFlipped { get; }
    List<IParsedElement> Sills { get; set; }
    List<IParsedElement> LayerFreeNailingZoneElements { get; set; }
    List<ICut> HostedCuts { get; set; }
    Plane InternalFromCoreP { get; }
    Plane ExternalFromCoreP { get; }
    Plane CurvesParsingPlane { get; }
    Plane PI { get; }
    Plane PE { get; }
    BoundingPlanes BP { get; set; }
    double BoundingL { get; set; }
    double BoundingH { get; set; }
    /// <summary>
    /// Same result type that IParsedElementBoundaryPointsCalculatorByFrame.Calculate returns; the
    /// external side below uses it too.
    /// </summary>
    BoundaryPointsByFrame InternalBoundaryPoints { get; set; }
    BoundaryPointsByFrame ExternalBoundaryPoints { get; set; }
    ProfileByVectors ProfileContour { get; set; }

    double XOffsetForJoining { get; set; }

    ComponentType GetBeamComponentTypesByFrameConfig(Element parsedBeamE);
    LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType GetFramesConfigType();
    FrameLayerType GetLayerTypeFromConfig();
    /// <summary>
    /// Returns a list of FrameLayerM, while FirstLayer returns a single FrameLayerM.
    /// </summary>
    List<FrameLayerM> GetLayers();
    double GetThickness();
    FrameLayerM FirstLayer();
    Material GetLayerMaterial();
    MaterialFunctionAssignment GetLayerFunction();
    bool IsExteriorFromCore();
    List<Part> LayerParts();
    /// <summary>
    /// initial defaults to false, so a call without arguments asks for the non-initial form of the
    /// name.
    /// </summary>
    string GetLayerName(bool initial = false);
    void SetMemberPositionOutlines(List<MemberPositionOutline> memberPositionOutlines);
    void AddMemberPositionOutline(MemberPositionOutline memberPositionOutline);
    List<MemberPositionOutline> GetMemberPositionOutlines();
}

/// <summary>
/// Layer of sheathing panels: parsed sheets, raw sheathing boards, the nailing result of the type
/// INailingLinesProvider returns, and glue line curves.
/// </summary>
public interface IParsedPanelingLayer : IParsedLayer
{
	List<IParsedSheat> Sheets { get; set; }
    List<ParsedRawSheathingBoard> RawSheathingBoards { get; set; }
    NailingLinesProviderResult SheathingNailing { get; set; }
    List<Curve> GlueLines { get; set; }
}

/// <summary>
/// Siding layer: a framing layer that also carries trimming data and offset profiles for the trim
/// and for openings, with the opening profiles given as a list of lists. IBeamAsPartProvider builds
/// its trimming outline part from this type.
/// </summary>
public interface IParsedSidingLayer : IParsedFramingLayer, IParsedLayer
{
	SidingTrimming SidingTrimming { get; set; }
	List<ProfileCurveModel> GetSidingsTrimWithOffsetProfiles();
	List<List<ProfileCurveModel>> GetOffsettedOpeningsProfiles();
}
