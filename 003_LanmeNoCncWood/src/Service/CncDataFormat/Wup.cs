/*
 * Builds the in-memory model of one timber frame for CNC data output: each parsed layer of a host
 * becomes a HostLayer of Components carrying machining operations, and several such frames can
 * then be chained side by side into one series. CreateComponents is the per-frame entry point. It
 * relies on FrameLayers, FrameAnalyzerConfig, BP and CornerPoints being assigned beforehand, and
 * it calls trimmer, nailer and creator helpers that the constructor wires to one shared
 * ComponentOperationsAnalyzer. JoinMainFrame merges boundary plates across frames and shifts every
 * later frame by the accumulated frame lengths, and TransformFrame moves a finished frame. Corner
 * points are XYZ values in internal units, while most operation offsets are in millimetres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CncUtils;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.WupMachine;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class Wup
{
    /// <summary>
    /// Document access shared with every helper built in the constructor; the DocH setter replaces
    /// only this field, so helpers keep the container they were given at construction.
    /// </summary>
    private DocumentContainer _docH;
    /// <summary>
    /// Semicolon-terminated text-line templates: entries with {0} to {3} placeholders need
    /// string.Format before use, the others are complete lines. They are instance fields, so
    /// DublicateMainInfo carries any edited value over to the copy.
    /// </summary>
    private string _version = "VERSION 3.3;";
    private string _orderNumber = "ANR {0};";
    private string _elementDesignation = "ELB {0};";
    private string _elementName = "ELN {0};";
    /// <summary>
    /// These two have no default text and stay null until assigned.
    /// </summary>
    private string _drawingNumber;
    private string _productionSequence;
    private string _elementViewExternal = "ELA EXTERNAL;";
    private string _elementViewInternal = "ELA INTERNAL;";
    private string _elementDimensions = "ELM {0},{1},{2},{3};";
    private string _workpieceZeroPoint = "WNP BOTTOM LEFT;";
    /// <summary>
    /// Evaluated once when the instance is constructed, so the stamp is the time of object
    /// creation, not of writing. DublicateMainInfo copies this value, so a duplicate keeps the
    /// source's stamp.
    /// </summary>
    private string _exportDate = string.Format("TXT Export date : {0}, {1};", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());
    private string _exporterName = "TXT Created by CNC WEINMANN Wup Exporter;";
    private string _exportedFrom = "TXT Exported from: {0};";
    private string _projectName = "TXT Revit Project: {0};";
    // it will be used only when exporting single wall panel
    // in other cases all the besic exportmodel info will we changed by Main frame element info
    private string _wallPanelName = "TXT Wall panel name: {0};";
    /// <summary>
    /// Must be set before CreateComponents: most of its branches read nested settings from it
    /// without null checks, and only the ExportModules lookup uses null-conditional access.
    /// </summary>
    public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }
    public DocumentContainer DocH
    {
        get => _docH;
        set => _docH = value;
    }
    /// <summary>
    /// Read by the paneling branch of CreateComponents and by AnalyzeLayerByParts for nail lines;
    /// the framing branch uses the parsed host's own BP instead.
    /// </summary>
    public BoundingPlanes BP { get; set; }

    public string Version
    {
        get => _version;
        set => _version = value;
    }

    public string OrderNumber
    {
        get => _orderNumber;
        set => _orderNumber = value;
    }
    // Element Desgniation - OUTSIDE WALL 
    public string ElementDesignation
    {
        get => _elementDesignation;
        set => _elementDesignation = value;
    }

    public string ElementName
    {
        get => _elementName;
        set => _elementName = value; // changed later by frame name inside Revit
    }

    public string HostName { get; set; }

    public string DrawingNumber
    {
        get => _drawingNumber;
        set => _drawingNumber = value;
    }

    public string ProductionSequence
    {
        get => _productionSequence;
        set => _productionSequence = value;
    }

    public string ElementViewExternal
    {
        get => _elementViewExternal;
        set => _elementViewExternal = value;
    }

    public string ElementViewInternal
    {
        get => _elementViewInternal;
        set => _elementViewInternal = value;
    }

    public string ElementDimensions
    {
        get => _elementDimensions;
        set => _elementDimensions = value;
    }

    public string PanelNameCombined { get; set; }

    /// <summary>
    /// Set in CreateComponents for View or FamilyInstance hosts in feet. JoinMainFrame sums lx over
    /// a series and keeps the largest ly in the first frame, and TransformFrame negates lx and ly.
    /// </summary>
    public double lx { get; set; }

    public double ly { get; set; }
    public double lz { get; set; }

    //will be filled during calculation. Only for Main Exported wall. Not teh layers. One file always has Wup file.
    // When multiple walls exported they will be readjusted on Add method
    public List<XYZ> CornerPoints { get; internal set; }

    public string WorkpieceZeroPoint
    {
        get => _workpieceZeroPoint;
        set => _workpieceZeroPoint = value;
    }

    public string ExportDate
    {
        get => _exportDate;
        set => _exportDate = value;
    }

    public string ExporterName
    {
        get => _exporterName;
        set => _exporterName = value;
    }

    public string ExportedFrom
    {
        get => _exportedFrom;
        set => _exportedFrom = value;
    }

    public string ProjectName

    {
        get => _projectName;
        set => _projectName = value;
    }

    // it will be used only when exporting single wall panel
    // in other cases all the besic exportmodel info will we changed by Main frame element info
    public string WallPanelName

    {
        get => _wallPanelName;
        set => _wallPanelName = value;
    }

    /// <summary>
    /// Not created by the constructor, so a list must be assigned before CreateComponents appends
    /// one HostLayer per analyzed parsed layer. ConnectPlates and the Get methods look up the main
    /// layer in it.
    /// </summary>
    public List<HostLayer> FrameLayers  { get; set; }

     public IParsedHost ParsedHost { get; set; }

     /// <summary>
     /// TransformFrame applies the parent's shift to entries from index 1 onward; the loop never
     /// touches the entry at index 0.
     /// </summary>
     public List<Wup> Frames { get; set; }

    #region commom methods between different Ezd, Wup, H01,... all common parameters are in this class bacause of this issue

    #region Additional operation creator

    /// <summary>
    /// Helpers built once per instance in the constructor; they share the same operations analyzer,
    /// so every operation they create goes through one object.
    /// </summary>
    private readonly SheetingLayersTrimmer _sheetingTrimmer;
    private readonly BlockedAreaCreator _blockedAreaCreator;
    private readonly RotatedPlatesNailer _rotatedPlatesNailer;
    private readonly SidingLayerTrimmer _sidingLayerTrimmer;
    private readonly ComponentOperationsAnalyzer _operationsAnalyzer;
    private readonly ComponentCreator _componentCreator;
    private readonly Mob2ComponentCreatorZn0 _mob2ComponentCreator;

    #endregion

    /// <summary>
    /// Order matters: the operations analyzer and the component creator must exist before the later
    /// helpers, which receive them through their Set methods. One
    /// SheathingLayersProfileCurvesCollector instance is handed to both the blocked-area creator
    /// and the sheeting trimmer.
    /// </summary>
    public Wup(DocumentContainer docH)
    {
        _docH = docH;
            
        _operationsAnalyzer = ComponentOperationsAnalyzer.New(_docH);
        _componentCreator = ComponentCreator.New(docH).SetOperationsAnalyzer(_operationsAnalyzer);
            
        var sheethingLayersProfileCurvesCollector = new SheathingLayersProfileCurvesCollector(docH);
        _blockedAreaCreator = BlockedAreaCreator.New(docH).SetSheatingLayersProfileCurvesCollector(sheethingLayersProfileCurvesCollector)
            .SetOperationsAnalyzer(_operationsAnalyzer);
       
            
        _sidingLayerTrimmer = SidingLayerTrimmer.New(docH).SetBlockedAreaCreator(_blockedAreaCreator)
            .SetOperationsAnalyzer(_operationsAnalyzer);
            
        _sheetingTrimmer = SheetingLayersTrimmer.New(docH).SetSheathingLayersProfileCurvesCollector(sheethingLayersProfileCurvesCollector)
            .SetOperationsAnalyzer(_operationsAnalyzer);
        _rotatedPlatesNailer = new RotatedPlatesNailer(docH);

        _mob2ComponentCreator = Mob2ComponentCreatorZn0.New(docH).SetOperationsAnalyzer(_operationsAnalyzer).SetComponentCreator(_componentCreator);
    }
    #endregion
        
    #region Methods

    /// <summary>
    /// Walks the parsed layers in order and adds a HostLayer for each non-virtual layer that
    /// produces one. Afterwards it runs steps that span the whole frame: rotated-plate nailing,
    /// sheeting trimming and blocked areas per side, nailer marking, Mob2 components and siding
    /// nails. A null frame returns at once with nothing added.
    /// </summary>
    public void CreateComponents(IParsedHost frame)
    {
        if (frame == null) return;
        // i counts only non-virtual layers, including those that yield no HostLayer, because
        // virtual layers continue before the increment; it becomes LayerIndex.
        var i = 0;
        var exteriorSheets = new List<HostLayer>();
        var interiorSheets = new List<HostLayer>();
        foreach (var l in frame.ParsedLayers)
        {
            if (l.IsVirtualByCompoundLayerStructureInfo || l.IsVirtual)
                continue;
            HostLayer wL = null;
            // The framing branch is taken for a framing layer with beams, or for a combined layer
            // whose Framings part has beams. For a combined layer, only that Framings part is
            // analyzed.
            if ((l is IParsedFramingLayer &&
                 !((l as IParsedFramingLayer)?.ParsedBeams).IsNullOrEmptyIList()) ||
                (l is ParsedLayerCombined parsedLayerCombined &&
                 !(parsedLayerCombined.Framings?.ParsedBeams).IsNullOrEmptyIList()))
            {
                var beamLayer = l as IParsedFramingLayer;
                if (l is ParsedLayerCombined parsedFramingCombined) beamLayer = parsedFramingCombined.Framings;
                wL = AnalyzeLayer(frame, beamLayer);
                if (wL != null)
                {
                    wL.ParsedLayer = l;
                }
                // Siding trimming runs only for siding layers whose PE is set and which also
                // implement IParsedSidingLayer.
                if (wL != null && wL.IsSidingLayer() && l.PE != null)
                {
                    var sidingLayer = l as IParsedSidingLayer;
                    if (sidingLayer != null) _sidingLayerTrimmer.TrimSidings(frame, wL, sidingLayer, FrameAnalyzerConfig);
                }
                if (wL != null)
                    if (!wL.Components.IsNullOrEmptyIList())
                    {
                        // Members are ordered by how far their BLP, projected onto the frame's
                        // bottom plane, lies from the frame's first corner point, nearest first.
                        wL.Components = wL.Components
                            .OrderBy(x =>
                                frame.BP.Bottom
                                    .PointProjectionOnPlane(x.CornerPoints.BLP).DistanceTo(frame.CornerPoints[0])).ToList();
                        // For View or FamilyInstance hosts the members are laid out as a strip.
                        // They are sorted by Length, then each BottomLeft is pushed up in Y by the
                        // widths of the earlier members plus the gap. Dividing by 304.8 turns
                        // millimetre widths into feet. Example with widths 100 and 150 mm: the
                        // second member moves up 100/304.8 + gap, and ly ends at 250/304.8 + gap
                        // because the trailing gap is removed. Only BottomLeft moves; the other
                        // corner points keep their values.
                        if (frame.Frame.GetHostElement() is Autodesk.Revit.DB.View || frame.Frame.GetHostElement() is FamilyInstance)
                        {
                            wL.Components = wL.Components.OrderBy(x => x.Length).ToList();
                            const double gap = 0.0984251968503937;
                            var additionWidth = wL.Components[0].Width / 304.8 + gap;
                            if (wL.Components.Count > 1)
                                for (var k = 1; k < wL.Components.Count; k++)
                                {
                                    wL.Components[k].CornerPoints.BottomLeft = new XYZ(
                                        wL.Components[k].CornerPoints.BottomLeft.X,
                                        wL.Components[k].CornerPoints.BottomLeft.Y + additionWidth,
                                        wL.Components[k].CornerPoints.BottomLeft.Z);
                                    additionWidth += wL.Components[k].Width / 304.8 + gap;
                                }

                            // After the ascending sort the last member is the longest, so lx is
                            // the longest member length in feet.
                            lx = wL.Components.Last().Length / 304.8;
                            ly = additionWidth - gap;
                        }

                        // Nested modules are built only when the config asks for them and the
                        // layer is configured as a secondary frame; a null anywhere in the config
                        // chain counts as off.
                        var exportNestedFramings = FrameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportModules;
                        if (exportNestedFramings==true && beamLayer.GetFramesConfigType() == LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.SecondaryFrame)
                        {
                            AnylyzeSubFrames(wL, frame, beamLayer);
                        }
                    }
            }
            else if (l is ParsedLayerPaneling)
            {
                wL = AnalyzeLayerByParts(frame, l as ParsedLayerPaneling);
                // Paneling layers are sorted with this instance's BP and CornerPoints rather than
                // the frame's, so both must already be set whenever such a layer exists.
                if (!wL?.Components.IsNullOrEmptyIList() == true)
                {
                    wL.Components = wL.Components
                        .OrderBy(x => 
                            BP.Bottom.PointProjectionOnPlane(x.CornerPoints.BLP).DistanceTo(CornerPoints[0])).ToList();
                    // Sheeting layers are split by their side of the core, so trimming and blocked
                    // areas are computed only between layers on the same side.
                    if (wL.IsSheetingLayer())
                    {
                        if (l.IsExteriorFromCore()) { exteriorSheets.Add(wL); }
                        else { interiorSheets.Add(wL);}
                    }
                }
            }
            // Connection elements are read from the first sub-layer only and added as hanger
            // components to the same HostLayer. This runs after AnylyzeSubFrames, so those hangers
            // never take part in module matching.
            if (wL != null)
                if (!l.FirstLayer().LayerStrucutralConnectionElements.IsNullOrEmptyIList())
                    wL = AnalyzeLayerStructuralConnectionAsComments(frame, l, wL);
            if (wL != null)
            {
                wL.IsExteriorFromCore = l.IsExteriorFromCore();
                wL.LayerIndex = i;
                // LayerIndex and RecalculatedLayerIndex come from different sources, the local
                // counter and the parsed layer, and need not match.
                wL.RecalculatedLayerIndex = l.LayerIndex;
                wL.LayerTypeFromConfig = l.GetLayerTypeFromConfig();
                FrameLayers.Add(wL);
            }
            i++;
        }
        // The cross-layer steps run only after every layer is in FrameLayers, because they work on
        // this whole instance.
        _rotatedPlatesNailer.AddNailsForRotatedPlates(this,FrameAnalyzerConfig);
        if (exteriorSheets.Count>0)
        {
            // The exterior list is reversed while the interior list keeps parse order, so the two
            // sides reach the trimmer in opposite directions relative to the parsed layer order.
            exteriorSheets.Reverse();
            _sheetingTrimmer.CombineTrimmingOperationsBetweenLayers(FrameAnalyzerConfig, frame, exteriorSheets, LayerType.Exterior);
            // For each side, blocked areas are created after trimming, from the same list of
            // layers.
            if (FrameAnalyzerConfig.AdvancedConfig.SheethingBlockedArea.Perform)
                _blockedAreaCreator.CreateBlockedAreasForLayers(FrameAnalyzerConfig, frame, exteriorSheets, LayerType.Exterior);
        }
        if (interiorSheets.Count > 0)
        {
            _sheetingTrimmer.CombineTrimmingOperationsBetweenLayers(FrameAnalyzerConfig, frame, interiorSheets, LayerType.Interior);
            if (FrameAnalyzerConfig.AdvancedConfig.SheethingBlockedArea.Perform)
                _blockedAreaCreator.CreateBlockedAreasForLayers(FrameAnalyzerConfig, frame, interiorSheets, LayerType.Interior);
        }

        // PML operations are created when any nailer marking item is enabled or siding marking on
        // nailers is switched on.
        if (FrameAnalyzerConfig.AdvancedConfig.NailersMarkingSettings.ConfigItems.Any(x => x.Perform)
            || FrameAnalyzerConfig.MarkingConfig.SidingMarkingRules.SidingMarkingOnNailerConfig.DoMarking)
        {
            _operationsAnalyzer.CreatePMLOperationForNailers(this, FrameAnalyzerConfig);
        }

        if (FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportEbtComponentsInsideMainFrameOptimizeForMob2)
        {
            _mob2ComponentCreator.Generate(this, FrameAnalyzerConfig);
        }

        ComponentNailingHelperUtils.AddNailsForSidings(this, FrameAnalyzerConfig.SidingElementsFiltering, FrameAnalyzerConfig.NailingElementsFiltering, FrameAnalyzerConfig.SidingNailingLayoutSettings);
    }
    /// <summary>
    /// Adds one Hanger component for each FamilyInstance among the first sub-layer's connection
    /// elements and ignores other element kinds. An exception stops the loop, but hangers already
    /// added stay, and wL is returned in every case.
    /// </summary>
    private HostLayer AnalyzeLayerStructuralConnectionAsComments(IParsedHost frame, IParsedLayer layer, HostLayer wL)
    {
        try
        {
            foreach (var element in layer.FirstLayer().LayerStrucutralConnectionElements)
                if (element is FamilyInstance)
                {
                    var connection = element as FamilyInstance;
                    var hangerComponent = new Component
                    {
                        DummyObject = true,
                        Doc = connection.Document,
                        Name = "Hanger",
                        MarkingLabel = $"{frame.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup.ExportDetailMarkParameter[connection, false, true, false]}",
                    };
                    // When the configured mark parameter is blank, the element id becomes the
                    // label, so every hanger ends up with a non-empty label.
                    if (string.IsNullOrWhiteSpace(hangerComponent.MarkingLabel))
                    {
                        hangerComponent.MarkingLabel = $"{connection.Id.IntOrLong()}";
                    }
                    hangerComponent.TypeOfComponent = ComponentType.StructuralConnectionHanger;
                    hangerComponent.ParentLayer = wL;
                    // A hanger is a point object. All six model corner points are the location
                    // point, and all six frame-relative points are that point recalculated against
                    // the frame's Left, Bottom and Back planes.
                    var location = connection.GetLocationPointPoint();
                    var recalculatedPoint = new XYZ();
                    recalculatedPoint = ModelParsingUtils.RecalculatePointByPlanes(location, frame.BP.Left,
                        frame.BP.Bottom, frame.BP.Back, false);
                    hangerComponent.CornerPoints = new BoundaryPointsByFrame
                    {
                        BLP = location,
                        BRP = location,
                        BCP = location,
                        TLP = location,
                        TRP = location,
                        TCP = location,
                        BLPbyFrameBP = recalculatedPoint,
                        BRPbyFrameBP = recalculatedPoint,
                        BCPbyFrameBP = recalculatedPoint,
                        TLPbyFrameBP = recalculatedPoint,
                        TRPbyFrameBP = recalculatedPoint,
                        TCPbyFrameBP = recalculatedPoint
                    };
                    // Width and Height are read from the instance or type parameter and converted
                    // to millimetres with rounding.
                    var width = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(connection, "Width"));
                    hangerComponent.Width = width.ConvertToMillimetersFromApiWithRounding(frame.DocH.Doc, true, false);
                    var height = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(connection, "Height"));
                    hangerComponent.Height = height.ConvertToMillimetersFromApiWithRounding(frame.DocH.Doc, true, false);
                    hangerComponent.AngleToNorth = CalculateAngleToNorth(connection, frame);

                    wL.Components.Add(hangerComponent);
                }
        }
        catch (Exception e)
        {
        }

        return wL;
    }

    /// <summary>
    /// Returns the angle in radians from the facing direction, flattened onto the Z=0 plane, to the
    /// Y axis, measured counterclockwise about Z. A facing of (0,1,0) gives 0 and (1,0,0) gives
    /// π/2. A vertical facing flattens to zero and leaves 0, and any exception also yields 0.
    /// </summary>
    private double CalculateAngleToNorth(FamilyInstance fi, IParsedHost frame)
    {
        double angle = 0;
        try
        {
            XYZ rotatedFacingDirection = fi.FacingOrientation;
            // The active view of the active UI document is used, so the result depends on which
            // view is open when this runs.
            View view = frame.DocH.ActiveUiDocument.ActiveView;
            // In a section view, when the config enables it, the facing is first rotated into the
            // view's coordinates before flattening.
            if (view is ViewSection && frame.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup.CalculateRotationToNorthByViewSection)
            {
                var viewRotationTransform = GetViewRotationTransform(view);
                rotatedFacingDirection = viewRotationTransform.OfVector(fi.FacingOrientation);
            }

            // Projecting onto the Z=0 plane drops the vertical part of the direction; a null
            // facing skips the angle.
            var pointOnPlaneZ0 = rotatedFacingDirection?.GetOnPlane(PointExtensions.NewPlane(XYZ.Zero, XYZ.BasisZ));

            if (pointOnPlaneZ0 != null && !pointOnPlaneZ0.AreEqual(XYZ.Zero))
            {
                angle = pointOnPlaneZ0.AngleOnPlaneTo(XYZ.BasisY, XYZ.BasisZ);
            }
        }
        catch (Exception)
        {
        }

        return angle;
    }

    /// <summary>
    /// Reads the viewport rotation parameter, defaulting to 0, and builds a quarter turn about the
    /// view direction: −90° for counterclockwise, +90° for clockwise, identity otherwise. The
    /// result is the inverse crop-box transform multiplied by that rotation, so a vector is rotated
    /// first and then taken into crop-box coordinates.
    /// </summary>
    private Transform GetViewRotationTransform(View view)
    {
        var viewportRotationType = (ViewportRotation)view.GetParameterValueAsInteger(BuiltInParameter.VIEWPORT_ROTATION, 0);

        var rotationTransform = Transform.Identity;
        switch (viewportRotationType)
        {
            case ViewportRotation.Counterclockwise:
                rotationTransform = Transform.CreateRotation(view.ViewDirection, -Math.PI * 0.5);
                break;
            case ViewportRotation.Clockwise:
                rotationTransform = Transform.CreateRotation(view.ViewDirection, Math.PI * 0.5);
                break;
        }

        rotationTransform = view.CropBox.Transform.Inverse.Multiply(rotationTransform);
        return rotationTransform;
    }

    /// <summary>
    /// Turns a framing layer into a HostLayer. Types are assigned in a separate first pass over all
    /// beams, so the one-plate rules can compare every candidate before any component exists.
    /// Returns null when the layer, its sub-layers or PI is missing, or when an exception escapes
    /// the per-beam loop.
    /// </summary>
    private HostLayer AnalyzeLayer(IParsedHost parsedHostFrame, IParsedFramingLayer layer)
    {
        try
        {
            if (layer != null && !layer.GetLayers().IsNullOrEmptyIList() && layer.PI != null)
            {
                var workpieceLayer = HostLayer.CreateForParsedLayer(layer);

                workpieceLayer.FramesConfigType = layer.GetFramesConfigType();
                workpieceLayer.PI = layer.PI;
                workpieceLayer.PE = layer.PE;

                if (!layer.ParsedBeams.IsNullOrEmptyIList())
                {
                    workpieceLayer.Components = new List<Component>();
                    var j = 0;
                    // Separately placed top studs are fetched once per layer for the EBT check in
                    // the second pass.
                    var singlePlacedTopStuds = layer.GetAllSeparatelyPlacedTopStuds(DocH.Doc);
                    var memberTypes = new Dictionary<string, ComponentType>();
                    foreach (var analyzedBeam in layer.ParsedBeams)
                    {
                        // The final type depends on the beam, the types configured for its
                        // element, the layer's frame config, the frame vectors and the rotate-90
                        // export option.
                        var member = HelperUtils.DefineFinalComponentType(analyzedBeam.ParsedBeam,
                            layer.GetBeamComponentTypesByFrameConfig(analyzedBeam.ParsedBeam.E),
                            layer.GetFramesConfigType(), parsedHostFrame.Frame.GetFrameVectors(),
                            FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise);
                        // Keyed by element UniqueId. Two parsed beams of the same element would
                        // throw on Add, and the outer catch then makes the whole layer null.
                        memberTypes.Add(analyzedBeam.ParsedBeam.E.UniqueId,member);
                    }
                    // Bottom plates are reduced first, then top plates; each pass works on the map
                    // returned by the one before.
                    if (FrameAnalyzerConfig.ExportConfig.FrameElementsConfig
                        .ExportOnlyOneBottomPlate)
                    {
                        memberTypes = LeaveOnlyOneMemberAsBottomOrTopPlate(workpieceLayer, layer.ParsedBeams, memberTypes, ComponentType.BottomPlate,
                            FrameAnalyzerConfig.ExportConfig.FrameElementsConfig
                                .ExportOnlyOneBottomPlate);
                    }
                    if (FrameAnalyzerConfig.ExportConfig.FrameElementsConfig
                        .ExportOnlyOneTopPlate)
                    {
                        memberTypes = LeaveOnlyOneMemberAsBottomOrTopPlate(workpieceLayer, layer.ParsedBeams, memberTypes, ComponentType.TopPlate,
                            FrameAnalyzerConfig.ExportConfig.FrameElementsConfig
                                .ExportOnlyOneTopPlate);
                    }
                    foreach (var analyzedBeam in layer.ParsedBeams)
                    {
                        j++;
                        try
                        {
                            // Beams without cuts produce no component, and a failure on one beam
                            // skips only that beam.
                            if (analyzedBeam == null ||
                                analyzedBeam.Cuts.IsNullOrEmptyIList())
                                continue;
                            // A beam missing from memberTypes is passed to the creator as
                            // ComponentType.Invalid.
                            var type = ComponentType.Invalid;
                            if (memberTypes.ContainsKey(analyzedBeam.ParsedBeam.E.UniqueId))
                            {
                                type = memberTypes[analyzedBeam.ParsedBeam.E.UniqueId];
                            }
                            var component = _componentCreator.CreateBeamComponent(parsedHostFrame, layer, analyzedBeam, type, FrameAnalyzerConfig);
                            if (component == null)
                                continue;
                            // index is 1 when a face lies on PE, otherwise 2 when a face lies on
                            // PI, otherwise 3; PE wins when the beam touches both planes.
                            var is1Side = analyzedBeam.ParsedBeam.BF.IsAnyFaceOnPlane(layer.PI);
                            if (analyzedBeam.ParsedBeam.BF.IsAnyFaceOnPlane(layer.PE))
                                component.index = 1;
                            else if (is1Side)
                                component.index = 2;
                            else
                                component.index = 3;

                            component.ParentLayer = workpieceLayer;
                            component.ParsedBeamI = analyzedBeam;
                            // There are two separate routes to EBT. A horizontal or vertical stud
                            // that is among the separately placed top studs becomes EBT when the
                            // config chooses EBT for top-plate support. Any other non-EBT
                            // component whose CNC Element Type parameter reads ebt in any letter
                            // case also becomes EBT, and only this route swaps length and width.
                            if (FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.TopPlateSupportComponentType==TopPlateSupportComponentTypeEnum.EBT)
                            {
                                if (component.TypeOfComponent == ComponentType.HorizontalStud ||
                                    component.TypeOfComponent == ComponentType.VerticalStud)
                                {
                                    if (singlePlacedTopStuds.Any(ebt => ebt.UniqueId == analyzedBeam.ParsedBeam.E.UniqueId))
                                    {
                                        component.TypeOfComponent = ComponentType.EBT;
                                    }
                                }
                            }

                            if (component.TypeOfComponent != ComponentType.EBT && ParameterUtilsAc.GetParameterValueAsStringNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(component.ComponentElement, "CNC Element Type"), "").ToLower() == "ebt")
                            {
                                component.SwapLenghtAndWidthIfNeededForEBT(parsedHostFrame.BP, analyzedBeam.ParsedBeam);
                                component.TypeOfComponent = ComponentType.EBT;
                            }

                            workpieceLayer.Components.Add(component);
                        }
                        catch
                        {
                        }
                    }

                    // Connection marking runs only for the main layer, and only when studs or
                    // plates print member positions.
                    if (workpieceLayer.IsMain)
                    {
                        if (FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                                .PrintMembersPositions ||
                            FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                        {
                            if (!workpieceLayer.Components.IsNullOrEmptyIList())
                                _componentCreator.AnalyzeBeamComponentsForConnectionMarking(parsedHostFrame.BP,
                                    parsedHostFrame.Frame.GetFrameVectors(),
                                    workpieceLayer.Components, FrameAnalyzerConfig.MarkingConfig,
                                    FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ElementPositionMarking.MarkingControlCode);
                        }
                    }
                }

                return workpieceLayer;
            }
        }
        catch (Exception e)
        {
        }

        return null;
    }

    /// <summary>
    /// Returns a new map in which one element at most keeps studType and every other entry of that
    /// type becomes HorizontalStud; in a non-main layer none keeps it. Bottom plates keep the
    /// lowest BottomLeft Y, then the lowest X, then the lowest Z. Top plates keep the highest Y,
    /// then the lowest X, then the highest Z. Example: bottom plates at (5,0,0) and (0,0,0) keep
    /// the one at X 0. With no entry of studType, or on an exception, the input map is returned.
    /// </summary>
    private Dictionary<string,ComponentType> LeaveOnlyOneMemberAsBottomOrTopPlate(HostLayer wL,List<IParsedBeamWithCuts> layerParsedBeams, Dictionary<string, ComponentType> memberTypes, ComponentType studType, bool leaveOnlyOne)
    {
        try
        {
            if (memberTypes.Any(x => x.Value == studType))
            {
                var newTypes = new Dictionary<string, ComponentType>();
                if (wL.IsMain)
                {
                    var possibleBottomPlates = layerParsedBeams
                        .FindAll(x => memberTypes[x.ParsedBeam.E.UniqueId] == studType);
                    if (studType == ComponentType.TopPlate)
                    {
                        possibleBottomPlates = possibleBottomPlates.OrderByDescending(z => z.ParsedBeam.CornerPoints.BottomLeft.Y).ThenBy(x => x.ParsedBeam.CornerPoints.BottomLeft.X).ThenByDescending(x => x.ParsedBeam.CornerPoints.BottomLeft.Z).ToList();
                    }
                    else
                    {
                        possibleBottomPlates = possibleBottomPlates.OrderBy(z => z.ParsedBeam.CornerPoints.BottomLeft.Y)
                            .ThenBy(x => x.ParsedBeam.CornerPoints.BottomLeft.X)
                            .ThenBy(x => x.ParsedBeam.CornerPoints.BottomLeft.Z).ToList();
                    }

                    foreach (var memberType in memberTypes)
                    {
                        var type = memberType.Value;
                        // The first candidate after sorting is the one kept; every other key with
                        // studType is demoted.
                        if (possibleBottomPlates[0].ParsedBeam.E.UniqueId != memberType.Key)
                        {
                            if (type == studType)
                            {
                                type = ComponentType.HorizontalStud;
                            }
                        }

                        newTypes.Add(memberType.Key, type);
                    }
                }
                else
                {
                    foreach (var memberType in memberTypes)
                    {
                        var type = memberType.Value;
                        if (type == studType)
                        {
                            type = ComponentType.HorizontalStud;
                        }

                        newTypes.Add(memberType.Key, type);
                    }
                }

                return newTypes;
            }
        }
        catch (Exception e)
        {
        }

        return memberTypes;
    }

    /// <summary>
    /// Groups members of configured modules into Module components. For each marked module, members
    /// with FM Module Preassembled set are removed from wL.Components and grouped, while members
    /// without it stay in the layer as separate components. New modules are appended and the list
    /// is re-sorted by distance from the frame's first corner. A failure leaves wL as it stood at
    /// that point.
    /// </summary>
    private void AnylyzeSubFrames(HostLayer wL, IParsedHost parsedHostFrame, IParsedFramingLayer layer)
    {
        try
        {
            var subFrameModules = layer.GetModules();
            if (subFrameModules.IsNotEmpty())
            {
                var frameModules = new List<List<Component>>();
                var preassembledMembers = new List<Component>();
                foreach (var module in subFrameModules)
                {
                    // Members are matched to layer components by element UniqueId through
                    // ParsedBeamI, which every component built by AnalyzeLayer carries.
                    var subFrameComponents = wL.Components.FindAll(x =>
                        module.Members.Any(f => f.UniqueId == x.ParsedBeamI.ParsedBeam.E.UniqueId));
                    if (!subFrameComponents.IsNullOrEmptyIList() &&
                        IsValidSubFrameModule(subFrameComponents))
                    {
                        preassembledMembers.AddRange(subFrameComponents.FindAll(m =>
                            !m.ComponentElement.GetParameterValueAsBooleanNotNullable("FM Module Preassembled")));
                        // After this removal the group holds only preassembled members. A module
                        // with none of them yields an empty group, which CreateFrameModules later
                        // skips.
                        subFrameComponents.RemoveAll(m =>
                            !m.ComponentElement.GetParameterValueAsBooleanNotNullable("FM Module Preassembled"));
                        wL.Components.RemoveAll(x => subFrameComponents.Any(f =>
                            f.ParsedBeamI.ParsedBeam.E.UniqueId == x.ParsedBeamI.ParsedBeam.E.UniqueId));
                        frameModules.Add(subFrameComponents);
                    }
                }

                if (!frameModules.IsNullOrEmptyIList())
                {
                    var additionalModules =
                        CreateFrameModules(wL, parsedHostFrame.Frame.GetFrameVectors(), parsedHostFrame.BP, frameModules);
                    // When no module component could be built, the layer is neither extended nor
                    // re-sorted.
                    if (!additionalModules.IsNullOrEmptyIList())
                    {
                        wL.Components.AddRange(additionalModules);
                        wL.Components = wL.Components
                            .OrderBy(x =>
                                parsedHostFrame.BP.Bottom.PointProjectionOnPlane(x.CornerPoints.BLP)
                                    .DistanceTo(parsedHostFrame.CornerPoints[0])).ToList();
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// True when at least one member carries a non-blank FM Module Mark, the same test
    /// CreateFrameModules uses to name the module.
    /// </summary>
    private bool IsValidSubFrameModule(List<Component> components)
    {
        var validityChecker =
            components.Find(x => !string.IsNullOrWhiteSpace(ParameterUtilsAc.GetParameterValueString(x.ParsedBeamI.ParsedBeam.E, "FM Module Mark")));
        if (validityChecker != null && !string.IsNullOrWhiteSpace(ParameterUtilsAc.GetParameterValueString(validityChecker.ParsedBeamI.ParsedBeam.E, "FM Module Mark")))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Builds one Module component per group, named after the first member with a non-blank FM
    /// Module Mark. Groups without a mark, or whose component cannot be built, are dropped, and
    /// empty input gives an empty list.
    /// </summary>
    private List<Component> CreateFrameModules(HostLayer wL, FrameVectors frameVectors, BoundingPlanes boundingPlanes, List<List<Component>> frameModules)
    {
        var detectedModulesFromGroupping = new List<Component>();
        if (!frameModules.IsNullOrEmptyIList())
        {
            foreach (var module in frameModules)
            {
                var validityChecker =
                    module.Find(x => !string.IsNullOrWhiteSpace(ParameterUtilsAc.GetParameterValueString(x.ParsedBeamI.ParsedBeam.E, "FM Module Mark")));
                if (validityChecker != null)
                {
                    var moduleName = ParameterUtilsAc.GetParameterValueString(validityChecker.ParsedBeamI.ParsedBeam.E, "FM Module Mark");
                    if (!string.IsNullOrWhiteSpace(moduleName))
                    {
                        var moduleComponent = CreateModuleComponent(wL, frameVectors, boundingPlanes, module);
                        if (moduleComponent != null)
                        {
                            moduleComponent.Name = moduleName;
                            detectedModulesFromGroupping.Add(moduleComponent);
                        }
                    }
                }
            }
        } 
        return detectedModulesFromGroupping;
    }
    /// <summary>
    /// Wraps a group of members in one Module component, sized from bounding planes fitted around
    /// their elements between the frame's Back and Front planes. Returns null when no planes or
    /// corner points are found, or when any step throws.
    /// </summary>
    private Component CreateModuleComponent(HostLayer wL, FrameVectors frameVectors, BoundingPlanes boundingPlanes, List<Component> moduleComponents)
    {
        try
        {
            var moduleComponent = new Component();
            moduleComponent.Doc = DocH.Doc;
            moduleComponent.TypeOfComponent = ComponentType.Module;
            // The module keeps its members as connected components, which is how
            // GetMainVerticalFrameStuds finds studs inside modules.
            moduleComponent.ConnectedCommponents = moduleComponents;
            var modulePlanes = ModelParsingUtils.DefineBoundingPlanesByMainFrame(moduleComponents.Select(x=>x.ParsedBeamI.ParsedBeam.E).ToList(), boundingPlanes.Back,boundingPlanes.Front,frameVectors, true, false);
            if (modulePlanes != null)
            {

                // Corner points are read by fixed position: 0 bottom-left, 1 top-left, 2
                // top-right, 3 bottom-right. The centre points are midpoints of the bottom and top
                // pairs, and the named points are recalculated against the frame's Left, Bottom
                // and Back planes.
                var modulePoints = modulePlanes.GetCornerPointsOfPlanesIntersectingPlane(modulePlanes.Back);
                if (!modulePoints.IsNullOrEmptyIList())
                {
                    moduleComponent.CornerPoints.BLP = modulePoints[0];
                    moduleComponent.CornerPoints.BRP = modulePoints[3];
                    moduleComponent.CornerPoints.BCP = PointUtils.GetMiddlePoint(moduleComponent.CornerPoints.BLP,
                        moduleComponent.CornerPoints.BRP);
                    moduleComponent.CornerPoints.TLP = modulePoints[1];
                    moduleComponent.CornerPoints.TRP = modulePoints[2];
                    moduleComponent.CornerPoints.TCP = PointUtils.GetMiddlePoint(moduleComponent.CornerPoints.TLP,
                        moduleComponent.CornerPoints.TRP);
                    moduleComponent.CornerPoints.BottomLeft = ModelParsingUtils.RecalculatePointByPlanes(moduleComponent.CornerPoints.BLP,boundingPlanes.Left, boundingPlanes.Bottom,boundingPlanes.Back, false);
                    moduleComponent.CornerPoints.BottomCenter = ModelParsingUtils.RecalculatePointByPlanes(moduleComponent.CornerPoints.BCP, boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back, false);
                    moduleComponent.CornerPoints.BottomRight =  ModelParsingUtils.RecalculatePointByPlanes(moduleComponent.CornerPoints.BRP, boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back, false);
                    moduleComponent.CornerPoints.TopLeft = ModelParsingUtils.RecalculatePointByPlanes(moduleComponent.CornerPoints.TLP, boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back, false);
                    moduleComponent.CornerPoints.TopCenter =ModelParsingUtils.RecalculatePointByPlanes(moduleComponent.CornerPoints.TCP, boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back, false);
                    moduleComponent.CornerPoints.TopRight = ModelParsingUtils.RecalculatePointByPlanes(moduleComponent.CornerPoints.TRP, boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back, false);


                    // Length is the distance from the Left plane's origin to its projection on
                    // Right, Width runs from Bottom to Top, and Height from Back to Front. All
                    // three are then converted to millimetres with rounding.
                    moduleComponent.Length = modulePlanes.Left.Origin.DistanceTo(modulePlanes.Right
                        .PointProjectionOnPlane(modulePlanes.Left.Origin));
                    moduleComponent.Length = moduleComponent.Length.ConvertToMillimetersFromApiWithRounding(DocH.CurrentProjectDocument, true, true);
                    moduleComponent.Width = modulePlanes.Bottom.Origin.DistanceTo(modulePlanes.Top
                        .PointProjectionOnPlane(modulePlanes.Bottom.Origin));
                    moduleComponent.Width = moduleComponent.Width.ConvertToMillimetersFromApiWithRounding(DocH.CurrentProjectDocument, true, true);
                    moduleComponent.Height = modulePlanes.Back.DistanceTo(modulePlanes.Front);
                    moduleComponent.Height = moduleComponent.Height.ConvertToMillimetersFromApiWithRounding(DocH.CurrentProjectDocument, true, true);
                    // The members' frame-relative points are rebased on the module's BottomLeft,
                    // so they become positions inside the module. Example: a member at (3,1,0) in
                    // a module at (2,0,0) becomes (1,1,0). Only BottomLeft moves when
                    // PolygonPoints is null; the other five points follow only when it is set.
                    // Non-exported members are not moved.
                    foreach (var connected in moduleComponent.ConnectedCommponents)
                    {
                        if (connected.Export&& connected.CornerPoints.BottomLeft!=null)
                        {

                            connected.CornerPoints.BottomLeft=new XYZ(connected.CornerPoints.BottomLeft.X-moduleComponent.CornerPoints.BottomLeft.X
                           ,connected.CornerPoints.BottomLeft.Y-moduleComponent.CornerPoints.BottomLeft.Y
                           ,connected.CornerPoints.BottomLeft.Z-moduleComponent.CornerPoints.BottomLeft.Z);
                            if (connected.PolygonPoints!=null) {
                                connected.CornerPoints.BottomCenter= new XYZ(connected.CornerPoints.BottomCenter.X - moduleComponent.CornerPoints.BottomLeft.X
                                    , connected.CornerPoints.BottomCenter.Y - moduleComponent.CornerPoints.BottomLeft.Y
                                    , connected.CornerPoints.BottomCenter.Z - moduleComponent.CornerPoints.BottomLeft.Z);
                                connected.CornerPoints.BottomRight=new XYZ(connected.CornerPoints.BottomRight.X - moduleComponent.CornerPoints.BottomLeft.X
                                    , connected.CornerPoints.BottomRight.Y - moduleComponent.CornerPoints.BottomLeft.Y
                                    , connected.CornerPoints.BottomRight.Z - moduleComponent.CornerPoints.BottomLeft.Z);
                                connected.CornerPoints.TopLeft=new XYZ(connected.CornerPoints.TopLeft.X - moduleComponent.CornerPoints.BottomLeft.X
                                    , connected.CornerPoints.TopLeft.Y - moduleComponent.CornerPoints.BottomLeft.Y
                                    , connected.CornerPoints.TopLeft.Z - moduleComponent.CornerPoints.BottomLeft.Z);
                                connected.CornerPoints.TopCenter=new XYZ(connected.CornerPoints.TopCenter.X - moduleComponent.CornerPoints.BottomLeft.X
                                    , connected.CornerPoints.TopCenter.Y - moduleComponent.CornerPoints.BottomLeft.Y
                                    , connected.CornerPoints.TopCenter.Z - moduleComponent.CornerPoints.BottomLeft.Z);
                                connected.CornerPoints.TopRight = new XYZ(connected.CornerPoints.TopRight.X - moduleComponent.CornerPoints.BottomLeft.X
                                    , connected.CornerPoints.TopRight.Y - moduleComponent.CornerPoints.BottomLeft.Y
                                    , connected.CornerPoints.TopRight.Z - moduleComponent.CornerPoints.BottomLeft.Z);
                            }
                        }
                        
                    }

                    return moduleComponent;
                }
            }
        }
        catch
        {
        }

        return null;
    }
    /// <summary>
    /// Creates one sheathing component per sheet and, when the layer has sheathing nailing,
    /// nail-line operations for each nail curve using this instance's BP and the layer thickness.
    /// Returns null when PI is missing, no sheet becomes a component, or an exception escapes. A
    /// failure while adding nail lines is ignored, and the layer is still returned.
    /// </summary>
    private HostLayer AnalyzeLayerByParts(IParsedHost parsedHostFrame, IParsedPanelingLayer layer)
    {
        try
        {
            var layerPlane = layer.PI;
            if (layerPlane != null)
            {
                var workLayer = HostLayer.CreateForParsedLayer(layer);
                workLayer.PI = layerPlane;
                workLayer.Components = new List<Component>();
                foreach (var sheat in layer.Sheets)
                {
                    // Sheets the creator cannot turn into a component are left out.
                    var sheatComponent = _componentCreator.CreateSheathing(layer, sheat);
                    if (sheatComponent != null)
                    {
                        sheatComponent.ParentLayer = workLayer;
                        workLayer.Components.Add(sheatComponent);
                    }
                }
                if (!workLayer.Components.IsNullOrEmptyIList())
                {
                    try
                    {
                        if (layer.SheathingNailing != null)
                        {
                            foreach (var curve in layer.SheathingNailing.NailCurves)
                            {
                                // The returned operations are attached to the layer, not to
                                // individual sheet components.
                                workLayer.Operations.AddRange(
                                   _operationsAnalyzer.AddNailLineForSheating(DocH.Doc,layer.SheathingNailing.AppliedCncNailingConfiguration, layer.SheathingNailing.AppliedConfig.SheatNailsLayout, layer.SheathingNailing.AppliedConfig.NailsSpacingRoundingType, curve, BP, layer.GetThickness()));
                            }
                        }
                    }
                    catch { }
                    return workLayer;
                }
            }
        }
        catch (Exception e)
        {
        }

        return null;
    }

    #endregion

    #region common Static method between Wup and SplittedFrames

    /// <summary>
    /// Creates a fresh Wup with its own helper objects and copies the text lines, sizes, config and
    /// references. FrameLayers and Frames are not copied, so the duplicate has none until they are
    /// assigned. CornerPoints, BP and ParsedHost refer to the same objects as the source's.
    /// </summary>
    public Wup DublicateMainInfo()
    {
        return new Wup(DocH)
        {
            FrameAnalyzerConfig = FrameAnalyzerConfig,
            DocH = DocH,
            BP = BP,
            Version = Version,
            OrderNumber = OrderNumber,
            ElementDesignation = ElementDesignation,
            ElementName = ElementName,
            HostName = HostName,
            DrawingNumber = DrawingNumber,
            ProductionSequence = ProductionSequence,
            ElementViewExternal = ElementViewExternal,
            ElementViewInternal = ElementViewInternal,
            ElementDimensions = ElementDimensions,
            PanelNameCombined = PanelNameCombined,
            lx = lx,
            ly = ly,
            lz = lz,
            CornerPoints = CornerPoints,
            WorkpieceZeroPoint = WorkpieceZeroPoint,
            ExportDate = ExportDate,
            ExporterName = ExporterName,
            ExportedFrom = ExportedFrom,
            ProjectName = ProjectName,
            WallPanelName = WallPanelName,
            ParsedHost = ParsedHost
        };
    }

    /// <summary>
    /// Chains frames left to right into the first one. Plate and siding merging run first. Then
    /// every exported component of each later frame shifts in X by additionL, the running start of
    /// that frame in internal units, and its operations shift by the same amount in millimetres.
    /// The first frame's lx grows to the series total, and its ly becomes the largest ly. Example
    /// with lx 10 and 8 and spacing 0.1: frame 1 shifts by 10.1, and frame 0's lx becomes 18.1.
    /// </summary>
    public void JoinMainFrame(Document doc, List<Wup> analyzedFrames,
        bool jointTopBottomPlates, bool markJoinedPlatesCuts, 
        bool mergeSidingTrimTopBottomCurves,
        double spacingBetweenFrames)
    {
        if (!analyzedFrames.IsNullOrEmptyIList())
        {
            // connect plates before adding the new frame to the serie
            if (jointTopBottomPlates)
            {
                ConnectPlates(analyzedFrames, spacingBetweenFrames,markJoinedPlatesCuts);
            }

            if (mergeSidingTrimTopBottomCurves)
            {
                _sidingLayerTrimmer.ConnectSidingTrimingTopBottomOperations(analyzedFrames, spacingBetweenFrames);
            }
            if (analyzedFrames.Count > 1)
            {
                var additionL = analyzedFrames[0].lx + spacingBetweenFrames;
                for (var i = 1; i < analyzedFrames.Count; i++)
                {
                    // doubleL is additionL converted to millimetres with rounding, the unit of
                    // operation positions.
                    var doubleL = additionL.ConvertToMillimetersFromApiWithRounding(doc, true, true);
                    analyzedFrames[0].lx += analyzedFrames[i].lx + spacingBetweenFrames;
                    if (analyzedFrames[0].ly < analyzedFrames[i].ly)
                        analyzedFrames[0].ly = analyzedFrames[i].ly;
                    foreach (var layer in analyzedFrames[i].FrameLayers)
                    {
                        if (!layer.Components.IsNullOrEmptyIList())
                            foreach (var component in layer.Components)
                            {
                                if (component.Export)
                                {
                                    component.CornerPoints.BottomLeft = new XYZ(
                                        component.CornerPoints.BottomLeft.X + additionL,
                                        component.CornerPoints.BottomLeft.Y, component.CornerPoints.BottomLeft.Z);
                                    component.CornerPoints.BottomCenter = new XYZ(
                                        component.CornerPoints.BottomCenter.X + additionL,
                                        component.CornerPoints.BottomCenter.Y, component.CornerPoints.BottomCenter.Z);
                                    component.CornerPoints.BottomRight = new XYZ(
                                        component.CornerPoints.BottomRight.X + additionL,
                                        component.CornerPoints.BottomRight.Y, component.CornerPoints.BottomRight.Z);

                                    component.CornerPoints.TopLeft = new XYZ(
                                        component.CornerPoints.TopLeft.X + additionL,
                                        component.CornerPoints.TopLeft.Y, component.CornerPoints.TopLeft.Z);
                                    component.CornerPoints.TopCenter = new XYZ(
                                        component.CornerPoints.TopCenter.X + additionL,
                                        component.CornerPoints.TopCenter.Y, component.CornerPoints.TopCenter.Z);
                                    component.CornerPoints.TopRight = new XYZ(
                                        component.CornerPoints.TopRight.X + additionL,
                                        component.CornerPoints.TopRight.Y, component.CornerPoints.TopRight.Z);

                                    if (!component.Operations.IsNullOrEmptyIList())
                                        foreach (var operation in component.Operations)
                                        {
                                            // On plates, studs, BT4 and BT6 only the listed
                                            // operation kinds are shifted, and other kinds on
                                            // those members keep their values. Operations on any
                                            // other component type are always shifted.
                                            if ((component.TypeOfComponentByFrame != ComponentType.BottomPlate &&
                                                 component.TypeOfComponentByFrame != ComponentType.TopPlate &&
                                                 component.TypeOfComponentByFrame != ComponentType.HorizontalStud &&
                                                 component.TypeOfComponentByFrame != ComponentType.VerticalStud &&
                                                 component.TypeOfComponentByFrame != ComponentType.BT4 &&
                                                 component.TypeOfComponentByFrame !=
                                                 ComponentType
                                                     .BT6)
                                                || operation.OperationType == ComponentOperationType.FRY
                                                || operation.OperationType == ComponentOperationType.FRZ
                                                || operation.OperationType == ComponentOperationType.BOX
                                                || operation.OperationType == ComponentOperationType.BOY
                                                || operation.OperationType == ComponentOperationType.BOZ
                                                || operation.OperationType == ComponentOperationType.BOXMin
                                                || operation.OperationType == ComponentOperationType.BOYMin
                                                || operation.OperationType == ComponentOperationType.BOZMin
                                                || operation.OperationType == ComponentOperationType.SG
                                                || operation.OperationType == ComponentOperationType.MPL)
                                            {
                                                operation.lx += doubleL;
                                                operation.lx1 += doubleL;
                                            }
                                        }
                                }
                            }

                        // Operations held directly by the layer are shifted without any type
                        // filter.
                        if (!layer.Operations.IsNullOrEmptyIList())
                            foreach (var operation in layer.Operations)
                            {
                                operation.lx += doubleL;
                                operation.lx1 += doubleL;
                            }
                    }

                    // Added after the frame is processed, so the next frame starts after this
                    // one's length plus the spacing.
                    additionL += analyzedFrames[i].lx + spacingBetweenFrames;
                }
            }
        }
    }

    /// <summary>
    /// Works in two stages. First, in every frame's main layer, bottom and top boundary plates
    /// lying end to end are merged into single plates. Then, starting from the first frame that has
    /// a main layer, the boundary plates of every later frame are removed from their frame and
    /// merged into or appended to that frame's series with X offsets. A single frame is left
    /// unchanged.
    /// </summary>
    private static void ConnectPlates(List<Wup> analyzedFrames, double spacingBetweenFrames, 
        bool markConnectionPlace = false)
    {
        if (analyzedFrames.Count == 1)
            return;
        for (var start = 0; start < analyzedFrames.Count; start++)
        {
            var layer = analyzedFrames[start].FrameLayers.Find(x => x.IsMain);
            if (layer != null)
            {
                var bottomPlates =
                    CollectBoundaryPlates(layer.Components, ComponentType.BottomPlate);
                if (!bottomPlates.IsNullOrEmptyIList() && bottomPlates.Count > 1)
                {
                    bottomPlates = ConnectPlates(bottomPlates);
                }

                var topPlates =
                    CollectBoundaryPlates(layer.Components, ComponentType.TopPlate);
                if (!topPlates.IsNullOrEmptyIList() && topPlates.Count > 1)
                {
                    topPlates = ConnectPlates(topPlates);
                }

                if (!bottomPlates.IsNullOrEmptyIList())
                {
                    // Plates are collected again from the unchanged layer, so every original plate
                    // is removed, including those just absorbed and marked not exported, before
                    // the merged list is added.
                    var singleBottomPlates = CollectBoundaryPlates(layer.Components, ComponentType.BottomPlate);
                    layer.Components.RemoveAll(x => singleBottomPlates.Any(p =>
                        p.ParsedBeamI?.ParsedBeam?.E?.UniqueId == x.ParsedBeamI?.ParsedBeam?.E?.UniqueId));
                    layer.Components.AddRange(bottomPlates);
                }

                if (!topPlates.IsNullOrEmptyIList())
                {
                    var singleTopPlates = CollectBoundaryPlates(layer.Components, ComponentType.TopPlate);
                    layer.Components.RemoveAll(x => singleTopPlates.Any(p =>
                        p.ParsedBeamI?.ParsedBeam?.E?.UniqueId == x.ParsedBeamI?.ParsedBeam?.E?.UniqueId));
                    layer.Components.AddRange(topPlates);
                }
            }
        }

        var addition = 0.0;
        for (var index = 0; index < analyzedFrames.Count; index++)
        {
            var layer = analyzedFrames[index].FrameLayers.Find(x => x.IsMain);
            if (layer != null)
            {
                var bottomPlates =
                    CollectBoundaryPlates(layer.Components, ComponentType.BottomPlate);
                var topPlates =
                    CollectBoundaryPlates(layer.Components, ComponentType.TopPlate);
                // The current frame's boundary plates are taken out here and added back, possibly
                // extended, after merging.
                if (!bottomPlates.IsNullOrEmptyIList())
                    layer.Components.RemoveAll(x => bottomPlates.Any(p =>
                        p.ParsedBeamI.ParsedBeam.E.UniqueId == x.ParsedBeamI?.ParsedBeam?.E?.UniqueId));
                if (!topPlates.IsNullOrEmptyIList())
                    layer.Components.RemoveAll(x => topPlates.Any(p =>
                        p.ParsedBeamI.ParsedBeam.E.UniqueId == x.ParsedBeamI?.ParsedBeam?.E?.UniqueId));
                if (index + 1 < analyzedFrames.Count)
                {
                    // addition is the current frame's lx; nextLength adds the length plus spacing
                    // of each later frame passed. ConnectPlatesBetweenFrames adds one more spacing
                    // itself. Example with lx 10 and 8 and spacing 0.1: the second frame's plates
                    // move by 10.1 and the third's by 18.2, matching JoinMainFrame. Because these
                    // plates end up in the first frame, JoinMainFrame's later shift of the other
                    // frames does not move them again.
                    addition += analyzedFrames[index].lx;
                    var nextLength = 0.0;
                    for (var next = index + 1; next < analyzedFrames.Count; next++)
                    {
                        var nestedLayer = analyzedFrames[next].FrameLayers.Find(x => x.IsMain);
                        if (nestedLayer != null)
                        {
                            var bottomPlatesNext =
                                CollectBoundaryPlates(nestedLayer.Components,
                                    ComponentType.BottomPlate);
                            // A later frame's plates are pulled over only when the current frame
                            // also has boundary plates of that kind; otherwise they stay in their
                            // own frame.
                            if (!bottomPlatesNext.IsNullOrEmptyIList() && !bottomPlates.IsNullOrEmptyIList())
                            {
                                nestedLayer.Components.RemoveAll(x => bottomPlatesNext.Any(p =>
                                    p.ParsedBeamI.ParsedBeam.E.UniqueId == x.ParsedBeamI?.ParsedBeam?.E?.UniqueId));
                                bottomPlates = ConnectPlatesBetweenFrames(bottomPlates,
                                    bottomPlatesNext, addition + nextLength, spacingBetweenFrames,markConnectionPlace);
                            }

                            var topPlatesNext =
                                CollectBoundaryPlates(nestedLayer.Components,
                                    ComponentType.TopPlate);
                            if (!topPlatesNext.IsNullOrEmptyIList() && !topPlates.IsNullOrEmptyIList())
                            {
                                nestedLayer.Components.RemoveAll(x => topPlatesNext.Any(p =>
                                    p.ParsedBeamI.ParsedBeam.E.UniqueId == x.ParsedBeamI?.ParsedBeam?.E?.UniqueId));
                                topPlates = ConnectPlatesBetweenFrames(topPlates,
                                    topPlatesNext, addition + nextLength, spacingBetweenFrames,markConnectionPlace);
                            }

                            var idxNext = analyzedFrames[next].FrameLayers
                                .FindIndex(x => x.IsMain);
                            analyzedFrames[next].FrameLayers[idxNext] = nestedLayer;
                        }

                        // nextLength grows even for frames without a main layer, so the offsets of
                        // later frames still include those lengths.
                        nextLength += analyzedFrames[next].lx + spacingBetweenFrames;
                    }
                }

                //the modified plates have to be returned back to the layer array
                if (!bottomPlates.IsNullOrEmptyIList())
                    layer.Components.AddRange(bottomPlates);
                if (!topPlates.IsNullOrEmptyIList())
                    layer.Components.AddRange(topPlates);
                var idx = analyzedFrames[index].FrameLayers
                    .FindIndex(x => x.IsMain);
                analyzedFrames[index].FrameLayers[idx] = layer;

                // Only the first frame with a main layer gathers the series, and the break ends
                // the loop after it.
                break;
            }
        }
    }

    /// <summary>
    /// Returns the outermost plates of one type: all with the same frame-relative Y as the lowest
    /// bottom plate, or as the highest top plate, ordered by X. Example: bottom plates at Y 0, 0
    /// and 0.4 give the two at Y 0. The type comes from TypeOfComponentByFrame, and Export is not
    /// checked. No match or an exception gives an empty list.
    /// </summary>
    private static List<Component> CollectBoundaryPlates(List<Component> components,
        ComponentType studType)
    {
        var boundaryPlates = new List<Component>();
        try
        {
            //because horizonatal studs have the type of plates
            var plates = components.FindAll(x =>
                x.TypeOfComponentByFrame == studType);
            //annyway buttom plates are lower than top one
            if (studType == ComponentType.TopPlate)
                plates = plates.OrderByDescending(x => x.CornerPoints.BLPbyFrameBP.Y).ToList();
            else
                plates = plates.OrderBy(x => x.CornerPoints.BLPbyFrameBP.Y).ToList();
            if (!plates.IsNullOrEmptyIList())
            {
                // Equality with the extreme Y uses IsDoubleEqual, so plates within its tolerance
                // count as the same row.
                var startY = plates[0].CornerPoints.BLPbyFrameBP.Y;
                boundaryPlates.Add(plates[0]);
                for (var i = 1; i < plates.Count; i++)
                    if (startY.IsDoubleEqual(plates[i].CornerPoints.BLPbyFrameBP.Y))
                        boundaryPlates.Add(plates[i]);
            }
        }
        catch (Exception e)
        {
        }

        return boundaryPlates.OrderBy(x => x.CornerPoints.BLPbyFrameBP.X).ToList();
    }

    /// <summary>
    /// True when any frame's main layer has bottom or top plates whose BottomLeft Y differs from
    /// the first plate's under IsDoublesEqual. Returns false otherwise and on exceptions.
    /// </summary>
    private static bool AnyDoublePlates(List<Wup> analyzedFrames)
    {
        try
        {
            for (var index = 0; index < analyzedFrames.Count; index++)
            {
                var layer = analyzedFrames[index].FrameLayers.Find(x => x.IsMain);
                if (layer != null)
                {
                    var bottomPlates =
                        layer.Components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.BottomPlate);
                    if (!bottomPlates.IsNullOrEmptyIList() && bottomPlates.Count > 1)
                    {
                        var yValues = bottomPlates.Select(x => x.CornerPoints.BottomLeft.Y).ToList();
                        if (!yValues.All(y => yValues[0].IsDoublesEqual(y)))
                        {
                            return true;
                        }
                    }

                    var topPlates = layer.Components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.TopPlate);
                    if (!topPlates.IsNullOrEmptyIList() && topPlates.Count > 1)
                    {
                        var yValues = topPlates.Select(x => x.CornerPoints.BottomLeft.Y).ToList();
                        if (!yValues.All(y => yValues[0].IsDoublesEqual(y)))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Tries to join the last plate of the current series with the first plate of the next frame.
    /// Both must be horizontal and neither BT4 nor BT6, they must meet end to start once the next
    /// plate is offset by lengthAddition, and Width and Height must match. On a match the next
    /// plate is folded in as in ConnectPlates. Both lists need at least one plate.
    /// </summary>
    private static List<Component> ConnectPlatesBetweenFrames(List<Component> plates,
        List<Component> otherPlates, double lengthAddition,
                double spacingBetweenFrames,
                bool markConnectionPlace)
    {
        //spacing between frames was converted to feet by XZY constructor, but plates length are measured in mm
        var spacingMM = spacingBetweenFrames.ConvertToMillimetersFromApiWithRounding(plates[0].Doc, true, true);
        // Sorting by BottomLeft X makes last and first the two ends that can meet.
        plates = plates.OrderBy(x => x.CornerPoints.BottomLeft.X).ToList();
        otherPlates = otherPlates.OrderBy(x => x.CornerPoints.BottomLeft.X).ToList();
        var result = new List<Component>();
        if (plates.Last().TypeOfComponent != ComponentType.BT4 &&
            plates.Last().TypeOfComponent !=
            ComponentType.BT6
            && plates.Last().ParsedBeamI.ParsedBeam.LoctionLineDirection().IsHorizontal()
            && otherPlates.First().TypeOfComponent !=
            ComponentType.BT4
            && otherPlates.First().TypeOfComponent !=
            ComponentType.BT6
            && otherPlates.First().ParsedBeamI.ParsedBeam.LoctionLineDirection().IsHorizontal()
            )
        {
            var last = plates.Last();
            var first = otherPlates.First();
            // The next plate's start is compared after adding lengthAddition without the spacing,
            // and every comparison uses the IsDoublesEqual tolerance.
            if (last.CornerPoints.BottomRight.X.IsDoublesEqual(first.CornerPoints.BottomLeft.X + lengthAddition)
                && last.CornerPoints.BottomRight.Y.IsDoublesEqual(first.CornerPoints.BottomLeft.Y)
                && last.CornerPoints.BottomRight.Z.IsDoublesEqual(first.CornerPoints.BottomLeft.Z)
                && last.Width.IsDoublesEqual(first.Width)
                && last.Height.IsDoublesEqual(first.Height))
            {
                plates.Remove(last);
                otherPlates.Remove(first);
                last.ConnectedCommponents.Add(first);
                if (!first.Operations.IsNullOrEmptyIList())
                {
                    try
                    {
                        foreach (var operation in first.Operations)
                        {
                            // Absorbed operations move by the receiving plate's length plus the
                            // spacing in millimetres, keeping their place along the longer plate.
                            // The same operation objects are added to the receiving plate.
                            operation.lx += last.Length + spacingMM;
                            operation.lx1 += last.Length + spacingMM;
                            last.Operations.Add(operation);
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
                // The absorbed plate remains as a connected component but is marked not exported.
                first.Export=false;

                if (markConnectionPlace)
                {
                    // The optional SZ operation marks the joint: it starts at the plate's old end
                    // and is as long as the spacing.
                    last.Operations.Add(new ComponentOperation()
                    {
                        OperationType = ComponentOperationType.SZ,
                        lx = last.Length,
                        Lenght = spacingMM,
                    });
                }
                // Length stays in millimetres while BottomRight moves in internal units, so the
                // absorbed length is converted back before the point is moved.
                last.Length += first.Length + spacingMM;
                var addLenght = first.Length.DUT_MILLIMETERS_ToApi();
                last.CornerPoints.BottomRight = new XYZ(
                    last.CornerPoints.BottomRight.X + addLenght + spacingBetweenFrames,
                    last.CornerPoints.BottomRight.Y, last.CornerPoints.BottomRight.Z);
                plates.Add(last);
            }
        }

        result.AddRange(plates);
        if (!otherPlates.IsNullOrEmptyIList())
            foreach (var plate in otherPlates)
            {
                // Unmatched plates of the next frame move by the offset plus the spacing. Only
                // BottomLeft and BottomRight change; the other corner points keep their values.
                plate.CornerPoints.BottomLeft = new XYZ(
                    plate.CornerPoints.BottomLeft.X + lengthAddition + spacingBetweenFrames,
                    plate.CornerPoints.BottomLeft.Y, plate.CornerPoints.BottomLeft.Z);
                plate.CornerPoints.BottomRight = new XYZ(
                    plate.CornerPoints.BottomRight.X + lengthAddition + spacingBetweenFrames,
                    plate.CornerPoints.BottomRight.Y, plate.CornerPoints.BottomRight.Z);
            }

        result.AddRange(otherPlates);
        return result;
    }
    /// <summary>
    /// Merges plates in one list that meet end to start with the same cross section into longer
    /// plates. Non-horizontal, BT4 and BT6 plates are passed through unchanged, and non-exported
    /// ones are skipped. When otherPlates is empty the list is compared with itself. The list must
    /// not be empty, because the first plate's document is read before any check.
    /// </summary>
    private static List<Component> ConnectPlates(List<Component> plates, List<Component> otherPlates = null, double lengthAddition = 0,
        double spacingBetweenFrames = 0, bool markConnectionPlace = false)
    {
        //spacing between frames was converted to feet by XZY constructor, but plates length are measured in mm
        var spacingMM = spacingBetweenFrames.ConvertToMillimetersFromApiWithRounding(plates[0].Doc, true, true);
        plates = plates.OrderBy(x => x.CornerPoints.BottomLeft.X).ThenBy(x => x.CornerPoints.BottomLeft.Y).ToList();

        //The plates exported from Revit might have different spacing - They have to be concatenated into a single plate

        var result = new List<Component>();
        // In self-compare mode the other list holds the same objects in the same order, so one
        // index names the same plate in both lists and absorbed indices can be skipped as
        // receivers too.
        var compareTheSame = false;
        if (otherPlates.IsNullOrEmptyIList())
        {
            otherPlates = plates.Select(x => x).ToList();
            compareTheSame = true;
        }
        else
        {
            otherPlates = otherPlates.OrderBy(x => x.CornerPoints.BottomLeft.X)
                .ThenBy(x => x.CornerPoints.BottomLeft.Y).ToList();
        }

        List<int> alreadyCountedPlates = new List<int>();
        List<int> alreadyCountedOtherPlates = new List<int>();
        for (var planeIdx = 0; planeIdx < plates.Count; planeIdx++)
        {
            // Skips plates that are not exported or whose index was already absorbed into another
            // plate.
            if (!plates[planeIdx].Export ||
                 alreadyCountedPlates.Any(x => x == planeIdx) ||
                 compareTheSame && alreadyCountedOtherPlates.Any(x => x == planeIdx) )
                continue;
            var plate = plates[planeIdx];
            if (plate.TypeOfComponent != ComponentType.BT4 && plate.TypeOfComponent != ComponentType.BT6
                                                           && plate.ParsedBeamI.ParsedBeam.LoctionLineDirection()
                                                               .IsHorizontal())
            {
                for (var idxOther = 0; idxOther < otherPlates.Count; idxOther++)
                {
                    if (compareTheSame && planeIdx == idxOther)
                        continue;
                    if (!otherPlates[idxOther].Export ||
                         alreadyCountedOtherPlates.Any(x => x == idxOther))
                        continue;
                    var otherPlate = otherPlates[idxOther];
                    if (otherPlate.TypeOfComponent != ComponentType.BT4 &&
                         otherPlate.TypeOfComponent != ComponentType.BT6
                         && plate.CornerPoints.BottomRight.X
                             .IsDoublesEqual(otherPlate.CornerPoints.BottomLeft.X + lengthAddition)
                         && plate.CornerPoints.BottomRight.Y.IsDoublesEqual(otherPlate.CornerPoints.BottomLeft.Y)
                         && plate.CornerPoints.BottomRight.Z.IsDoublesEqual(otherPlate.CornerPoints.BottomLeft.Z)
                         && plate.Width.IsDoublesEqual(otherPlate.Width)
                         && plate.Height.IsDoublesEqual(otherPlate.Height)
                         && otherPlate.ParsedBeamI.ParsedBeam.LoctionLineDirection().IsHorizontal()
                        )
                    {
                        if (!alreadyCountedPlates.Any(x => x == planeIdx))
                            alreadyCountedPlates.Add(planeIdx);
                        alreadyCountedOtherPlates.Add(idxOther);

                        plate.ConnectedCommponents.Add(otherPlate);
                        if (!otherPlate.Operations.IsNullOrEmptyIList())
                        {
                            try
                            {
                                foreach (var operation in otherPlate.Operations)
                                {
                                    operation.lx += plate.Length + spacingMM;
                                    operation.lx1 += plate.Length + spacingMM;
                                    plate.Operations.Add(operation);
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        }

                        otherPlate.Export = false;
                        if (markConnectionPlace)
                        {
                            plate.Operations.Add(new ComponentOperation()
                            {
                                OperationType = ComponentOperationType.SZ,
                                lx = plate.Length,
                                Lenght = spacingMM,
                            });
                        }
                        plate.Length += otherPlate.Length + spacingMM;
                        // The absorbed length is converted back to internal units;
                        // spacingBetweenFrames is already in those units, per the note above.
                        var addLenght = otherPlate.Length.DUT_MILLIMETERS_ToApi();
                        plate.CornerPoints.BottomRight = new XYZ(
                            plate.CornerPoints.BottomRight.X + addLenght + spacingBetweenFrames,
                            plate.CornerPoints.BottomRight.Y, plate.CornerPoints.BottomRight.Z);
                        // Setting -1 lets the loop increment restart at 0, so every candidate is
                        // checked again against the grown plate's new end. Example: A from 0 to 2
                        // absorbs B from 2 to 4, then the rescan lets it absorb C from 4 to 6.
                        idxOther = -1;
                    }
                }
            }

            result.Add(plate);
        }

        // When no plate survives, the sorted input list is returned.
        if (!result.IsNullOrEmptyIList())
            return result;
        return plates;
    }

    #endregion

    #region HELP METHODS | DEFINE BASIC REFERENCE PLANES FOR NAILS | NOT RECOMMENDED TO SWITCH WUP TO USE EBD RESULTS. 

    /// <summary>
    /// Walls give OUTSIDE WALL unless their type function is Interior. Floors and ceilings give
    /// CEILING, roofs ROOF, and trusses TRUSS. Any other element falls back to OUTSIDE WALL.
    /// </summary>
    internal static string DefineElementDesignation(Element frameHost)
    {
        var designation = "OUTSIDE WALL";
        if (frameHost is Wall)
            if ((frameHost as Wall)?.WallType.Function == WallFunction.Interior)
                designation = "INSIDE WALL";
        if (frameHost is Floor) return "CEILING";
        if (frameHost is Ceiling) return "CEILING";
        if (frameHost is RoofBase) return "ROOF";
        if (frameHost is Truss) return "TRUSS";
        return designation;
    }

    /// <summary>
    /// Returns a side number from 1 to 6 for an operation position. It depends on which beam plane
    /// faces the frame normal, tested in the order FenceSideOp, FenceSide, TableSide, TopSide.
    /// SurfaceIn and SurfaceOut give 5 or 6 with no planes, and the other positions also return the
    /// beam planes for lx and ly. Example: FenceSide facing the normal with BottomSide gives 1,
    /// Left and Top. No match, an unlisted position or an exception gives -1 with null planes.
    /// </summary>
    public static int DefineReferenceSide(BoundingPlanes frameBP, FrameVectors frameVectors,
        CutPosition position, BoundingPlanes beamBP,
        out Plane lxP, out Plane lyP)

    {
        lxP = null;
        lyP = null;
        try
        {
            if (beamBP.FenceSideOp.Normal.AreEqual(frameVectors.Normal))
            {
                switch (position)
                {
                    case CutPosition.SurfaceIn:
                        lxP = null;
                        lyP = null;
                        return 5;
                    case CutPosition.SurfaceOut:
                        lxP = null;
                        lyP = null;
                        return 6;
                    case CutPosition.TableSideOp:
                        lxP = beamBP.Left;
                        lyP = beamBP.Back;
                        return 2;
                    case CutPosition.FenceSideOp:
                        lxP = beamBP.Left;
                        lyP = beamBP.Back;
                        return 4;
                    case CutPosition.BottomSide:
                        lxP = beamBP.Left;
                        lyP = beamBP.Top;
                        return 3;
                    case CutPosition.TopSide:
                        lxP = beamBP.Left;
                        lyP = beamBP.Bottom;
                        return 1;
                }
            }
            else if (beamBP.FenceSide.Normal.AreEqual(frameVectors.Normal))
            {
                switch (position)
                {
                    case CutPosition.SurfaceIn:
                        lxP = null;
                        lyP = null;
                        return 6;
                    case CutPosition.SurfaceOut:
                        lxP = null;
                        lyP = null;
                        return 5;
                    case CutPosition.TableSideOp:
                        lxP = beamBP.Left;
                        lyP = beamBP.Back;
                        return 4;
                    case CutPosition.FenceSideOp:
                        lxP = beamBP.Left;
                        lyP = beamBP.Back;
                        return 2;
                    case CutPosition.BottomSide:
                        lxP = beamBP.Left;
                        lyP = beamBP.Top;
                        return 1;
                    case CutPosition.TopSide:
                        lxP = beamBP.Left;
                        lyP = beamBP.Top;
                        return 3;
                }
            }
            else if (beamBP.TableSide.Normal.AreEqual(frameVectors.Normal))
            {
                switch (position)
                {
                    case CutPosition.SurfaceIn:
                        lxP = null;
                        lyP = null;
                        return 6;
                    case CutPosition.SurfaceOut:
                        lxP = null;
                        lyP = null;
                        return 5;
                    case CutPosition.BottomSide:
                        lxP = beamBP.Left;
                        lyP = beamBP.Top;
                        return 2;
                    case CutPosition.TopSide:
                        lxP = beamBP.Left;
                        lyP = beamBP.Top;
                        return 4;
                    case CutPosition.TableSideOp:
                        lxP = beamBP.Left;
                        lyP = beamBP.Back;
                        return 3;
                    case CutPosition.FenceSideOp:
                        lxP = beamBP.Left;
                        lyP = beamBP.Back;
                        return 1;
                }
            }
            else if (beamBP.TopSide.Normal.AreEqual(frameVectors.Normal))
            {
                switch (position)
                {
                    case CutPosition.SurfaceIn:
                        lxP = null;
                        lyP = null;
                        return 6;
                    case CutPosition.SurfaceOut:
                        lxP = null;
                        lyP = null;
                        return 5;
                    case CutPosition.TopSide:
                        lxP = beamBP.Left;
                        lyP = beamBP.Bottom;
                        return 1;
                    case CutPosition.BottomSide:
                        lxP = beamBP.Left;
                        lyP = beamBP.Bottom;
                        return 3;
                    case CutPosition.TableSideOp:
                        lxP = beamBP.Left;
                        lyP = beamBP.Front;
                        return 2;
                    case CutPosition.FenceSideOp:
                        lxP = beamBP.Left;
                        lyP = beamBP.Front;
                        return 4;
                }
            }
        }
        catch
        {
        }

        return -1;
    }

    /// <summary>
    /// Only SurfaceIn and SurfaceOut are handled. They return 1 with Left as lxP, the beam plane
    /// facing the frame normal as lxCross, and a paired lyP, testing Bottom, Top, Back, then Front.
    /// Any other position, no matching plane, or an exception returns -1 with all three planes
    /// null.
    /// </summary>
    public static int DefineReferenceSideForCut(FrameVectors frameVectors, CutPosition position,
        BoundingPlanes beamBP, out Plane lxP, out Plane lxCross, out Plane lyP)

    {
        lxP = null;
        lxCross = null;
        lyP = null;
        try
        {
            if (beamBP.Bottom.Normal.AreEqual(frameVectors.Normal))
            {
                switch (position)
                {
                    case CutPosition.SurfaceIn:
                    case CutPosition.SurfaceOut:
                        lxP = beamBP.Left;
                        lxCross = beamBP.Bottom;
                        lyP = beamBP.Back;
                        return 1;
                }
            }
            else if (beamBP.Top.Normal.AreEqual(frameVectors.Normal))
            {
                switch (position)
                {
                    case CutPosition.SurfaceIn:
                    case CutPosition.SurfaceOut:
                        lxP = beamBP.Left;
                        lxCross = beamBP.Top;
                        lyP = beamBP.Front;
                        return 1;
                }
            }
            else if (beamBP.Back.Normal.AreEqual(frameVectors.Normal))
            {
                switch (position)
                {
                    case CutPosition.SurfaceIn:
                    case CutPosition.SurfaceOut:
                        lxP = beamBP.Left;
                        lxCross = beamBP.Back;
                        lyP = beamBP.Top;
                        return 1;
                }
            }
            else if (beamBP.Front.Normal.AreEqual(frameVectors.Normal))
            {
                switch (position)
                {
                    case CutPosition.SurfaceIn:
                    case CutPosition.SurfaceOut:
                        lxP = beamBP.Left;
                        lxCross = beamBP.Front;
                        lyP = beamBP.Bottom;
                        return 1;
                }
            }
        }
        catch
        {
        }

        return -1;
    }
    #endregion

    #region Transform Frame

    /// <summary>
    /// With DownAndToLeft the frame moves by minus its own lx and ly, and both values are negated;
    /// any other type shifts by zero. The shift is taken before the negation. Example: lx 12 and ly
    /// 9 move every point by (-12, -9) and leave lx -12 and ly -9. Frames from index 1 get the same
    /// shift, and an exception returns the wup as far as it got.
    /// </summary>
    public static Wup TransformFrame(Wup wup, FrameTranslationType translationType)
    {
        try
        {
            double transformL = 0;
            double transformH = 0;
            if (translationType == FrameTranslationType.DownAndToLeft)
            {
                transformL = wup.lx * -1;
                transformH = wup.ly * -1;
                wup.lx = wup.lx * -1;
                wup.ly = wup.ly * -1;
            }

            TransformFrame(wup, transformL, transformH);
            if (!wup.Frames.IsNullOrEmptyIList() &&
                wup.Frames.Count > 1)
                for (var frameIdx = 1; frameIdx < wup.Frames.Count; frameIdx++)
                {
                    TransformFrame(wup.Frames[frameIdx], transformL, transformH);
                }
        }
        catch (Exception e)
        {
        }

        return wup;
    }

    private static void TransformFrame(Wup wup, double transformL, double transformH)
    {
        // doubleL and doubleH are the same shift converted to millimetres with rounding.
        var doubleL = transformL.ConvertToMillimetersFromApiWithRounding(wup.DocH.Doc, true, true);
        var doubleH = transformH.ConvertToMillimetersFromApiWithRounding(wup.DocH.Doc, true, true);
        foreach (var layer in wup.FrameLayers)
        {
            if (!layer.Components.IsNullOrEmptyIList())
                foreach (var component in layer.Components)
                {
                    if (component.Export)
                    {
                        component.CornerPoints.BottomLeft = new XYZ(component.CornerPoints.BottomLeft.X + transformL,
                            component.CornerPoints.BottomLeft.Y + transformH, component.CornerPoints.BottomLeft.Z);
                        component.CornerPoints.BottomCenter = new XYZ(component.CornerPoints.BottomCenter.X + transformL,
                            component.CornerPoints.BottomCenter.Y + transformH, component.CornerPoints.BottomCenter.Z);
                        component.CornerPoints.BottomRight = new XYZ(component.CornerPoints.BottomRight.X + transformL,
                            component.CornerPoints.BottomRight.Y + transformH, component.CornerPoints.BottomRight.Z);
                        component.CornerPoints.TopLeft = new XYZ(component.CornerPoints.TopLeft.X + transformL,
                            component.CornerPoints.TopLeft.Y + transformH, component.CornerPoints.TopLeft.Z);
                        component.CornerPoints.TopCenter = new XYZ(component.CornerPoints.TopCenter.X + transformL,
                            component.CornerPoints.TopCenter.Y + transformH, component.CornerPoints.TopCenter.Z);
                        component.CornerPoints.TopRight = new XYZ(component.CornerPoints.TopRight.X + transformL,
                            component.CornerPoints.TopRight.Y + transformH, component.CornerPoints.TopRight.Z);

                        if (!component.Operations.IsNullOrEmptyIList())
                            foreach (var operation in component.Operations)
                            {
                                if ((component.TypeOfComponentByFrame != ComponentType.BottomPlate &&
                                     component.TypeOfComponentByFrame != ComponentType.TopPlate &&
                                     component.TypeOfComponentByFrame != ComponentType.HorizontalStud &&
                                     component.TypeOfComponentByFrame != ComponentType.VerticalStud &&
                                     component.TypeOfComponentByFrame != ComponentType.BT4 &&
                                     component.TypeOfComponentByFrame != ComponentType.BT6)
                                    || operation.OperationType == ComponentOperationType.FRY
                                    || operation.OperationType == ComponentOperationType.FRZ
                                    || operation.OperationType == ComponentOperationType.BOX
                                    || operation.OperationType == ComponentOperationType.BOY
                                    || operation.OperationType == ComponentOperationType.BOZ
                                    || operation.OperationType == ComponentOperationType.BOXMin
                                    || operation.OperationType == ComponentOperationType.BOYMin
                                    || operation.OperationType == ComponentOperationType.BOZMin
                                    || operation.OperationType == ComponentOperationType.SG
                                    || operation.OperationType == ComponentOperationType.MPL)
                                {
                                    // Operations pass the same type filter as in JoinMainFrame. NR
                                    // and NRSingle reach this point only on components outside the
                                    // plate and stud types, since they are not among the listed
                                    // kinds. They move by the millimetre amounts, while every
                                    // other kind moves by the raw internal-unit amounts.
                                    if (operation.OperationType == ComponentOperationType.NR ||
                                        operation.OperationType == ComponentOperationType.NRSingle)
                                    {
                                        operation.lx += doubleL;
                                        operation.lx1 += doubleL;
                                        operation.ly += doubleH;
                                        operation.ly1 += doubleH;
                                    }
                                    else
                                    {
                                        operation.lx += transformL;
                                        operation.lx1 += transformL;
                                        operation.ly += transformH;
                                        operation.ly1 += transformH;
                                    }
                                }
                            }
                    }
                }

            // Layer operations always move by the millimetre amounts.
            if (!layer.Operations.IsNullOrEmptyIList())
                foreach (var operation in layer.Operations)
                {
                    operation.lx += doubleL;
                    operation.lx1 += doubleL;
                    operation.ly += doubleH;
                    operation.ly1 += doubleH;
                }
        }
    }

    #endregion


    /// <summary>
    /// Returns the main frame's top plates whose Back plane normal is parallel to the frame normal
    /// in either direction. Needs ParsedHost to be set. Returns null when there is no main frame
    /// layer or on an exception.
    /// </summary>
    public List<Component> GetMainFrameRotatedTopPlates()
    {
        try
        {
            var layer = FrameLayers
                ?.Find(x => x.LayerType == LayerDesignationType.MainFrame);
            return layer?.Components?.FindAll(c => c.TypeOfComponentByFrame == ComponentType.TopPlate
                && c.ParsedBeamI.ParsedBeam.BP.Back.Normal.IsVectorsEqualAnySide(ParsedHost.FrameVectors.Normal));
        }
        catch (Exception _)
        {
        }

        return null;

    }

    /// <summary>
    /// Collects the main layer's vertical studs plus those held inside Module components, because
    /// AnylyzeSubFrames moves preassembled module members out of the layer into their module.
    /// Returns an empty list with no main layer, and null only on an exception.
    /// </summary>
    public List<Component> GetMainVerticalFrameStuds()
    {
        try
        {

            var layer = FrameLayers
                ?.Find(x => x.LayerType == LayerDesignationType.MainFrame);
            var studs = layer?.Components?.FindAll(c => c.TypeOfComponent == ComponentType.VerticalStud) ?? new List<Component>();

            var modules = layer?.Components?.FindAll(c => c.TypeOfComponent == ComponentType.Module);
            if (!modules.IsNullOrEmptyIList())
            {
                foreach (var module in modules)
                {
                    var embeddedStuds = module.ConnectedCommponents?.FindAll(c =>
                        c.TypeOfComponent == ComponentType.VerticalStud);
                    if (!embeddedStuds.IsNullOrEmptyIList())
                    {
                        studs.AddRange(embeddedStuds);
                    }
                }

            }

            return studs;
        }
        catch (Exception _)
        {
        }

        return null;
    }

    /// <summary>
    /// Adds an empty rotated-plates nailing layer for the given side unless FrameLayers already has
    /// one for that side. A null FrameLayers or any other exception leaves the layers unchanged.
    /// </summary>
    public void AddVoidRotatedPlatesNailingIfNone(bool isExterior)
    {
        try
        {
            var layer = FrameLayers
                .Any(layer => layer.LayerType == LayerDesignationType.RotatedPlatesNailing
                              && layer.IsExteriorFromCore == isExterior);
            if (layer == false)
            {
                _rotatedPlatesNailer.AddVoidRotatedPlatesNailingLayer(this, isExterior);
            }
        }
        catch (Exception _)
        {
        }

    }
}
