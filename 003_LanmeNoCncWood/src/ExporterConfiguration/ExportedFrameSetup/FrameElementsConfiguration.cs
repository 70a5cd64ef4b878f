/*
 * Holds the settings for how framing members are exported to a CNC machine file, as bindable
 * properties for a WPF view. Each setting has a companion Visible or ReadOnly property that is
 * recomputed on every read from Core.SawType, so one configuration object can serve every machine
 * type and still show only the options the selected saw understands. The class is XML-serialized:
 * stored settings are public read/write properties, while the document handle, visibility flags
 * and option lists carry XmlIgnore. FillAvailableParametersForElementsFileSeparation must be
 * called with the Revit document before the file-separation choice is shown. That call builds the
 * candidate parameter list and re-binds SeparateFilesParameter to an entry in it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.ExporterConfiguration.ElementPosition;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CncWood.ExporterConfiguration.ExportedFrameSetup;

/// <summary>
/// Most settings keep a backing field and are written through SetProperty from BindableBase so
/// bindings can see the change. Auto-properties such as ProcessingQuality, ContourCutSpeed or the
/// drill settings do not go through SetProperty when set.
/// </summary>
public class FrameElementsConfiguration : BindableBase
{
    /// <summary>
    /// Excluded from XML so the serializer does not try to write the live Revit document, which
    /// must be assigned at run time.
    /// </summary>
    [XmlIgnore]
    public Document Doc { get; set; }
    
    
    /// <summary>
    /// Defaults to MainFrame, the one layer choice that AvailableLayerTypes offers for every saw
    /// type.
    /// </summary>
    private ExporteLayersType _exportLayers = ExporteLayersType.MainFrame;

    public ExporteLayersType ExportLayers
    {
        get => _exportLayers;
        set => SetProperty(ref _exportLayers, value);
    }

    private ExportUnits _machineProcessingUnits;

    public ExportUnits MachineProcessingUnits
    {
        get => _machineProcessingUnits;
        set => SetProperty(ref _machineProcessingUnits, value);
    }


    /// <summary>
    /// Counterclockwise by default and only shown for Horizontal_BTL, through
    /// FrameOutlineDirectionVisible.
    /// </summary>
    private OutlineDir _frameOutlineDirection = OutlineDir.Counterclockwise;

    public OutlineDir FrameOutlineDirection
    {
        get => _frameOutlineDirection;
        set => SetProperty(ref _frameOutlineDirection, value);
    }


    /// <summary>
    /// Both panel-contour flags start off and are only offered for Horizontal_BTL.
    /// </summary>
    private bool _trimPanelContour = false;

    public bool TrimPanelContour
    {
        get => _trimPanelContour;
        set => SetProperty(ref _trimPanelContour, value);
    }

    private bool _analysePanelContourForCuts = false;

    public bool AnalysePanelContourForCuts
    {
        get => _analysePanelContourForCuts;
        set => SetProperty(ref _analysePanelContourForCuts, value);
    }


    /// <summary>
    /// The 90° option is offered for HundeggerBvx and Hundegger_BTL, and the 180° option only for
    /// HundeggerBvx. They are independent flags, and nothing here stops both from being set.
    /// </summary>
    private bool _exportRotated90Clocwise;

    public bool ExportRotated90Clocwise
    {
        get => _exportRotated90Clocwise;
        set => SetProperty(ref _exportRotated90Clocwise, value);
    }

    
    private bool _exportRotated180Clockwise;

    public bool ExportRotated180Clockwise
    {
        get => _exportRotated180Clockwise;
        set => SetProperty(ref _exportRotated180Clockwise, value);
    }

    private FrameTranslationType _frameTranslation;

    public FrameTranslationType FrameTranslation
    {
        get => _frameTranslation;
        set => SetProperty(ref _frameTranslation, value);
    }


    /// <summary>
    /// Flipped and inverted export are separate flags. Inverted is only offered for HundeggerBvx,
    /// while flipped is offered for five saw types.
    /// </summary>
    private bool _exportFlipped;

    public bool ExportFlipped
    {
        get => _exportFlipped;
        set => SetProperty(ref _exportFlipped, value);
    }

    private bool _exportInverted;

    public bool ExportInverted
    {
        get => _exportInverted;
        set => SetProperty(ref _exportInverted, value);
    }

    /// <summary>
    /// On by default but shown only for HundeggerBvx; other saw types keep whatever value was
    /// stored.
    /// </summary>
    private bool _exportModules = true;

    public bool ExportModules
    {
        get => _exportModules;
        set => SetProperty(ref _exportModules, value);
    }


    /// <summary>
    /// Visibility flags like this one are computed on every read, so they are never written to XML
    /// and always reflect the current Core.SawType.
    /// </summary>
    [XmlIgnore]
    public bool ExportModulesVisible => Core.SawType == CncType.HundeggerBvx ;
    [XmlIgnore]
    public bool TrimPanelContourVisible => Core.SawType == CncType.Horizontal_BTL;
    [XmlIgnore]
    public bool AnalysePanelContourForCutsVisible => Core.SawType == CncType.Horizontal_BTL;

    [XmlIgnore]
    public bool ExportFlippedVisible => Core.SawType == CncType.HundeggerBvx || Core.SawType == CncType.Gannomat ||
                                        Core.SawType == CncType.Gannomat_BTL || Core.SawType == CncType.EasyWood ||
                                        Core.SawType == CncType.Weinmann_BTL;
    [XmlIgnore]
    public bool ExportInvertedVisible => Core.SawType == CncType.HundeggerBvx;

    /// <summary>
    /// Defaults to true and is shown only for Gannomat_BTL and Weinmann_BTL.
    /// </summary>
    private bool _exportAdjustedByFrame = true;

    public bool ExportAdjustedByFrame
    {
        get => _exportAdjustedByFrame;
        set => SetProperty(ref _exportAdjustedByFrame, value);
    }


    [XmlIgnore]
    public bool ExportAdjustedByFrameVisible =>
        (Core.SawType == CncType.Gannomat_BTL || Core.SawType == CncType.Weinmann_BTL);

    /// <summary>
    /// Stored as a plain double with no unit conversion in this class. It shares its default with
    /// DrillOperationBvxCltCommandDiameter.
    /// </summary>
    public double DrillOperationWupCommandMaxDiameter { get; set; } = 0.36089238845144356;
    /// <summary>
    /// Paired with DrillOperationWupCommandMaxDiameter, with LargeDrillOperationWupCommand (PAF by
    /// default) as the alternative command. Nothing in this class compares a diameter against the
    /// threshold.
    /// </summary>
    public DrillingOperationType DrillOperationWupCommand { set; get; }

    [XmlIgnore]
    public bool DrillOperationTypeWupVisible => Core.SawType == CncType.HundeggerBvx;

    public DrillingOperationType LargeDrillOperationWupCommand { get; set; } = DrillingOperationType.PAF;

    /// <summary>
    /// On by default and offered only for Weinmann_BTL and Gannomat_BTL, the same pair that sees
    /// ProcessingQuality.
    /// </summary>
    private bool _processLongitudinalCuts = true;

    public bool ProcessLongitudinalCuts
    {
        get => _processLongitudinalCuts;
        set => SetProperty(ref _processLongitudinalCuts, value);
    }


    [XmlIgnore]
    public bool ProcessLongitudinalCutsVisible => Core.SawType == CncType.Weinmann_BTL || Core.SawType == CncType.Gannomat_BTL ;


    /// <summary>
    /// Auto-property defaulting to FAST. It is serialized, but setting it does not go through
    /// SetProperty.
    /// </summary>
    public ProcessingQualityEnum ProcessingQuality { get; set; } = ProcessingQualityEnum.FAST;
    [XmlIgnore]
    public bool ProcessingQualityVisible => Core.SawType == CncType.Weinmann_BTL || Core.SawType == CncType.Gannomat_BTL ;


    [XmlIgnore]
    public bool ExportAdditionalLayersAsVisible => Core.SawType == CncType.HundeggerBvx;

    /// <summary>
    /// Takes the enum's default value when nothing is stored, and is shown for HundeggerBvx
    /// together with the layer starting numbers.
    /// </summary>
    public AdditionalLayersType ExportAdditionalLayersAs { get; set; }

    /// <summary>
    /// Interior and exterior layer numbering both start at 1 unless a stored configuration
    /// overrides them. No range check is applied, so zero or negative values are accepted.
    /// </summary>
    public int InteriorLayersStartinNr { get; set; } = 1;

    public int ExteriorLayersStartinNr { get; set; } = 1;

    [XmlIgnore]
    public bool LayersStartingNumberVisible => Core.SawType == CncType.HundeggerBvx;
    
    
    /// <summary>
    /// Marking-only export is offered for PacheratZimmerman5Axis and XflowCsv.
    /// </summary>
    private bool _onlyMarking;

    public bool OnlyMarking
    {
        get => _onlyMarking;
        set => SetProperty(ref _onlyMarking, value);
    }

    

    [XmlIgnore]
    public bool OnlyMarkingVisible => Core.SawType == CncType.PacheratZimmerman5Axis || Core.SawType == CncType.XflowCsv;

    
    
    /// <summary>
    /// The seat cut command and the top plate support type are both HundeggerBvx-only settings
    /// stored as plain auto-properties.
    /// </summary>
    public SeatCutOperationType SeatCutOperationWupCommand { get; set; } 
    
    [XmlIgnore]
    public bool SeatCutOperationTypeWupVisible => Core.SawType == CncType.HundeggerBvx;
    
    
    [XmlIgnore] 
    public bool TopPlateSupportTypeVisible => Core.SawType == CncType.HundeggerBvx;

    

    public TopPlateSupportComponentTypeEnum TopPlateSupportComponentType { get; set; }

    /// <summary>
    /// Off by default and shown for HundeggerBvx only.
    /// </summary>
    private bool _exportEbtComponentsInsideMainFrameOptimizeForMob2;

    [XmlIgnore]
    public bool ExportEbtComponentsInsideMainFrameOptimizeForMob2Visible =>
        Core.SawType == CncType.HundeggerBvx;

    public bool ExportEbtComponentsInsideMainFrameOptimizeForMob2
    {
        get => _exportEbtComponentsInsideMainFrameOptimizeForMob2;
        set => SetProperty(ref _exportEbtComponentsInsideMainFrameOptimizeForMob2, value);
    }

    /// <summary>
    /// Parameter whose values split exported elements into separate files. The fill method replaces
    /// it with the matching entry from the rebuilt list, or with the None entry.
    /// </summary>
    private ParameterInfoBase _separateFilesParameter;
    
    
    public ParameterInfoBase SeparateFilesParameter
    {
        get => _separateFilesParameter;
        set => SetProperty(ref _separateFilesParameter, value);
    }
    /// <summary>
    /// Candidate list for SeparateFilesParameter, rebuilt from the document on each fill call. It
    /// stays null until that call runs.
    /// </summary>
    [XmlIgnore]
    private List<ParameterInfoBase> _availableFileSeparationParameters;

    /// <summary>
    /// Zero when not stored; shown for HundeggerBvx only.
    /// </summary>
    public double MinimalLayerThickness { get; set; }
    
    /// <summary>
    /// Created eagerly so a freshly constructed configuration has a non-null
    /// ElementPositionMarking. Deserialization or the setter can still replace it.
    /// </summary>
    private ElementPositionMarking _elementPositionMarking = new ElementPositionMarking();

    public ElementPositionMarking ElementPositionMarking
    {
        get => _elementPositionMarking;
        set => SetProperty(ref _elementPositionMarking, value);
    }
    

    #region Visibilities
    
    /// <summary>
    /// Covers every saw type listed in ExportLayersVisible, plus Horizontal_BTL and EasyWood.
    /// </summary>
    [XmlIgnore]
    public bool HostExportLayersVisible => Core.SawType == CncType.HundeggerBvx || Core.SawType == CncType.Hundegger_BTL ||
                                           Core.SawType == CncType.Maka05 || Core.SawType == CncType.Gannomat ||
                                           Core.SawType == CncType.Gannomat_BTL || Core.SawType == CncType.Weinmann_BTL ||
                                           Core.SawType == CncType.Horizontal_BTL || Core.SawType == CncType.EasyWood ||
                                           Core.SawType == CncType.Maka_OWF || Core.SawType == CncType.PacheratZimmerman5Axis || Core.SawType == CncType.OpenSBP || Core.SawType == CncType.XflowCsv ||
                                           Core.SawType == CncType.Cadwork;
    [XmlIgnore]
    public bool ExportLayersVisible =>  Core.SawType == CncType.HundeggerBvx || Core.SawType == CncType.Hundegger_BTL ||
                                        Core.SawType == CncType.Maka05 || Core.SawType == CncType.Gannomat ||
                                        Core.SawType == CncType.Gannomat_BTL || Core.SawType == CncType.Weinmann_BTL ||
                                        Core.SawType == CncType.Maka_OWF || Core.SawType == CncType.PacheratZimmerman5Axis 
                                        || Core.SawType== CncType.OpenSBP || Core.SawType == CncType.XflowCsv || Core.SawType == CncType.Cadwork;
    [XmlIgnore]
    public bool ExportUnitsVisible => Core.SawType == CncType.Cadwork;
    /// <summary>
    /// Read-only for every saw type except Maka05, PacheratZimmerman5Axis, OpenSBP and XflowCsv,
    /// for which the layer choice stays editable.
    /// </summary>
    [XmlIgnore]
    public bool ExportLayersReadOnly => Core.SawType != CncType.Maka05   && Core.SawType != CncType.PacheratZimmerman5Axis && Core.SawType != CncType.OpenSBP && Core.SawType != CncType.XflowCsv;
    [XmlIgnore]
    public bool FrameOutlineDirectionVisible => Core.SawType == CncType.Horizontal_BTL;
    [XmlIgnore]
    public bool ExportRotated90ClocwiseVisible => Core.SawType ==CncType.HundeggerBvx  || Core.SawType == CncType.Hundegger_BTL;
    [XmlIgnore]
    public bool ExportRotated180ClockwiseVisible => Core.SawType == CncType.HundeggerBvx;
    [XmlIgnore]
    public bool FrameTranslationVisible => Core.SawType == CncType.HundeggerBvx;
    [XmlIgnore] 
    public bool SeparateElementsToFilesByParamVisible => Core.SawType  == CncType.Maka_OWF ||  Core.SawType == CncType.Gannomat || Core.SawType == CncType.Weinmann_BTL || Core.SawType == CncType.Gannomat_BTL || Core.SawType == CncType.HundeggerBvx;
[XmlIgnore]
    public bool MinimalLayerThicknessVisible => Core.SawType ==   CncType.HundeggerBvx;
    #endregion
    
    /// <summary>
    /// Plain getter and setter with no SetProperty call, so replacing the list bypasses the
    /// base-class notification path.
    /// </summary>
    [XmlIgnore]
    public List<ParameterInfoBase> AvailableFileSeparationParameters
    {
        set => _availableFileSeparationParameters = value;
        get => _availableFileSeparationParameters;
    }

    /// <summary>
    /// Builds a new list on each read, shaped by the current saw type. For HundeggerBvx this gives
    /// All, MainFrame and the four external/internal combinations, six entries in all. Weinmann_BTL
    /// gives those six plus SheathingWithCuts, Cadwork gives MainFrame and MainFrameAndSheathing,
    /// and any other saw type gets MainFrame alone. ExportLayers is not adjusted when its value is
    /// missing from the list.
    /// </summary>
    [XmlIgnore] public List<ExporteLayersType> AvailableLayerTypes
    {
        get
        {
            var availableLayerTypes = new List<ExporteLayersType> { ExporteLayersType.MainFrame };
            var availabeDefaultLayerTypes = Core.SawType == CncType.HundeggerBvx || Core.SawType == CncType.Hundegger_BTL ||
                                            Core.SawType == CncType.Maka_OWF ||
                                            Core.SawType == CncType.Gannomat || Core.SawType == CncType.Weinmann_BTL ||
                                            Core.SawType == CncType.Gannomat_BTL;
            if (availabeDefaultLayerTypes)
            {
                // Inserted at index 0 so All is listed ahead of MainFrame.
                availableLayerTypes.Insert(0, ExporteLayersType.All);
                availableLayerTypes.Add(ExporteLayersType.MainFrameAndExternalLayers);
                availableLayerTypes.Add(ExporteLayersType.MainFrameAndExternalLayersWithoutSiding);
                availableLayerTypes.Add(ExporteLayersType.MainFrameAndInternalLayers);
                availableLayerTypes.Add(ExporteLayersType.MainFrameAndInternalLayersWithoutSiding);
            }
            if(Core.SawType == CncType.Cadwork )
                availableLayerTypes.Add(ExporteLayersType.MainFrameAndSheathing);
            // Weinmann_BTL is also in the default group above, so this extra entry comes after the
            // four combinations.
            if(Core.SawType == CncType.Weinmann_BTL)
                availableLayerTypes.Add(ExporteLayersType.SheathingWithCuts);

            return availableLayerTypes;
        }
    }

    /// <summary>
    /// Option lists like this one return a new instance on every read of the getter.
    /// </summary>
    [XmlIgnore] public List<ExportUnits> AvailableExporterUnits => new() { ExportUnits.Millimeters, ExportUnits.Inches };
    
    [XmlIgnore] public  List<FrameTranslationType> AvailableFrameTranslations =>  new() {FrameTranslationType.NoTranslation, FrameTranslationType.DownAndToLeft};

    [XmlIgnore] public List<OutlineDir> AvailableOutlineDirections => new() {OutlineDir.Clockwise, OutlineDir.Counterclockwise};

    
    /// <summary>
    /// Offered for EasyWood and Gannomat, the same two saw types that see the BVX/CLT drilling
    /// options.
    /// </summary>
    [XmlIgnore]
    public bool MakeInfiniteCutsVisible => Core.SawType == CncType.EasyWood || Core.SawType == CncType.Gannomat;
    
    /// <summary>
    /// Infinite cuts are on by default.
    /// </summary>
    private bool _makeInfiniteCuts = true;
    public bool MakeInfiniteCuts
    {
        get => _makeInfiniteCuts;
        set => SetProperty(ref _makeInfiniteCuts, value);
    }
    [XmlIgnore]
    public bool DrillOperationTypeBvxCltVisible => Core.SawType == CncType.EasyWood || Core.SawType == CncType.Gannomat;
    /// <summary>
    /// Diameter paired with the smaller and larger BVX/CLT drill commands. The smaller command
    /// defaults to Command, and the larger one takes the enum's default value.
    /// </summary>
    public double DrillOperationBvxCltCommandDiameter { get; set; } = 0.36089238845144356;
    public DrillingOperationTypeBvxClt DrillOperationBvxCltSmallerCommand { get; set; } = DrillingOperationTypeBvxClt.Command;
    public DrillingOperationTypeBvxClt DrillOperationBvxCltLargerCommand { get; set; }
    [XmlIgnore]
    public bool MinimalDrillOperationDiameterVisible => Core.SawType == CncType.EasyWood || Core.SawType == CncType.Gannomat;
    /// <summary>
    /// Defaults to zero, and no lower bound is enforced here.
    /// </summary>
    public double MinimalDrillOperationDiameter { get; set; }

    /// <summary>
    /// Shown only for Hundegger_BTL, with ByHost and Sequential as the offered options.
    /// </summary>
    private LayersNumberingType _layersNumberingSequence;

    public LayersNumberingType LayersNumberingSequence
    {
        get => _layersNumberingSequence;
        set => SetProperty(ref _layersNumberingSequence, value);
    }
    [XmlIgnore] public List<LayersNumberingType> AvailableLayersNumberingSequence => new()
        { LayersNumberingType.ByHost, LayersNumberingType.Sequential };

    private FlatLongitudinalCutType _flatLongitudinalCutCommand;

    public FlatLongitudinalCutType FlatLongitudinalCutCommand
    {
        get => _flatLongitudinalCutCommand;
        set => SetProperty(ref _flatLongitudinalCutCommand, value);
    }  
     /// <summary>
     /// Lip, HipRidgeCut and SawCut are the offered commands. The choice is shown for Maka_OWF
     /// through FlatLongitudinalCutsAsVisible.
     /// </summary>
     [XmlIgnore] public List<FlatLongitudinalCutType> AvailableFlatLongitudinalTypes => new()
    { FlatLongitudinalCutType.Lip, FlatLongitudinalCutType.HipRidgeCut, FlatLongitudinalCutType.SawCut };

    [XmlIgnore]
    public bool LayerNumberingSequenceVisible => Core.SawType == CncType.Hundegger_BTL;
    [XmlIgnore]
    public bool ContourCutDepthOffsetVisible => Core.SawType == CncType.Maka_OWF;
    /// <summary>
    /// Both contour cut settings are Maka_OWF-only auto-properties. The defaults apply until a
    /// stored configuration overrides them, and neither value is range-checked.
    /// </summary>
    public double ContourCutDepthOffset { get; set; } = 0.016404199475065617;
    [XmlIgnore]
    public bool ContourCutSpeedVisible => Core.SawType == CncType.Maka_OWF;
    public int ContourCutSpeed { get; set; } = 20;

    private bool _exportByNominalSize;

    public bool ExportByNominalSize
    {
        get => _exportByNominalSize;
        set => SetProperty(ref _exportByNominalSize, value);
    }
    [XmlIgnore]
    public bool ExportByNominalSizeVisible => Core.SawType == CncType.Maka_OWF || Core.SawType == CncType.Gannomat ||  Core.SawType == CncType.Gannomat_BTL ||  Core.SawType == CncType.Weinmann_BTL;
    

    private bool _exportCompositeLayers;

    public bool ExportCompositeLayers
    {
        get => _exportCompositeLayers;
        set => SetProperty(ref _exportCompositeLayers, value);
    }
    [XmlIgnore]
    public bool ExportCompositeLayersVisible => Core.SawType == CncType.Gannomat_BTL ||  Core.SawType == CncType.Weinmann_BTL;
    

    /// <summary>
    /// Layer dimensions can be taken from the host or from the elements.
    /// </summary>
    private CalculateDimensionsBy _calculateLayerDimensionsBy;

    public CalculateDimensionsBy CalculateLayerDimensionsBy
    {
        get => _calculateLayerDimensionsBy;
        set => SetProperty(ref _calculateLayerDimensionsBy, value);
    }
    [XmlIgnore] public List<CalculateDimensionsBy> AvailableCalculateLayerDimensionsBy => new()
        { CalculateDimensionsBy.Host, CalculateDimensionsBy.Elements };

    /// <summary>
    /// Reuses ExportCompositeLayersVisible so both options appear together for Gannomat_BTL and
    /// Weinmann_BTL.
    /// </summary>
    [XmlIgnore]
    public bool CalculateLayerDimensionsByVisible => ExportCompositeLayersVisible;
    
    private bool _exportOutlinesForLayers;

    public bool ExportOutlinesForLayers
    {
        get => _exportOutlinesForLayers;
        set => SetProperty(ref _exportOutlinesForLayers, value);
    }
    [XmlIgnore]
    public bool ExportOutlinesForLayersVisible => Core.SawType == CncType.Gannomat_BTL;
    

    /// <summary>
    /// Three lap options are Weinmann_BTL-only. Full laps as milling and full laps on ends as ridge
    /// laps default to on, while forcing the lap cut beginning defaults to off.
    /// </summary>
    private bool _exportFullLapsAsMilling=true;
    public bool ExportFullLapsAsMilling
    {
        get => _exportFullLapsAsMilling;
        set => SetProperty(ref _exportFullLapsAsMilling, value);
    }
    [XmlIgnore]
    public bool ExportFullLapsAsMillingVisible => Core.SawType == CncType.Weinmann_BTL;
    

    private bool _forceLapcutBeginning;

    public bool ForceLapcutBeginning
    {
        get => _forceLapcutBeginning;
        set => SetProperty(ref _forceLapcutBeginning, value);
    }
    [XmlIgnore]
    public bool ForceLapcutBeginningVisible => Core.SawType == CncType.Weinmann_BTL;
    

    private bool _exportFullLapsOnEndsAsRidgeLaps=true;

    public bool ExportFullLapsOnEndsAsRidgeLaps
    {
        get => _exportFullLapsOnEndsAsRidgeLaps;
        set => SetProperty(ref _exportFullLapsOnEndsAsRidgeLaps, value);
    }
    [XmlIgnore]
    public bool ExportFullLapsOnEndsAsRidgeLapsVisible => Core.SawType == CncType.Weinmann_BTL;
    

    /// <summary>
    /// The single bottom plate and single top plate options are offered for both Hundegger saw
    /// types.
    /// </summary>
    private bool _exportOnlyOneBottomPlate;

    public bool ExportOnlyOneBottomPlate
    {
        get => _exportOnlyOneBottomPlate;
        set => SetProperty(ref _exportOnlyOneBottomPlate, value);
    }
    [XmlIgnore]
    public bool ExportOnlyOneBottomPlateVisible => Core.SawType == CncType.Hundegger_BTL ||  Core.SawType == CncType.HundeggerBvx;
    


    private bool _exportOnlyOneTopPlate;

    public bool ExportOnlyOneTopPlate
    {
        get => _exportOnlyOneTopPlate;
        set => SetProperty(ref _exportOnlyOneTopPlate, value);
    }
    [XmlIgnore]
    public bool ExportOnlyOneTopPlateVisible => Core.SawType == CncType.Hundegger_BTL ||   Core.SawType == CncType.HundeggerBvx;
    [XmlIgnore]
    public bool FlatLongitudinalCutsAsVisible => Core.SawType == CncType.Maka_OWF;
    


    /// <summary>
    /// Reuses BeamTableOrientation, which also holds the width-only values.
    /// </summary>
    private BeamTableOrientation _lengthOrientation;

    public BeamTableOrientation LengthOrientation
    {
        get
        {
            // Width-only values are mapped to LeftToRight and written straight to the field,
            // bypassing SetProperty. For example, a stored FenceSide reads back as LeftToRight and
            // is saved that way afterwards; RightToLeft and any other value are returned
            // unchanged.
            if(_lengthOrientation == BeamTableOrientation.FenceSide || _lengthOrientation == BeamTableOrientation.FenceOppsiteSide || _lengthOrientation == BeamTableOrientation.TableSide)
                _lengthOrientation = BeamTableOrientation.LeftToRight;
           
            return _lengthOrientation;
        }
        set => SetProperty(ref _lengthOrientation, value);
    }
    [XmlIgnore]
    public bool LengthOrientationVisible => Core.SawType == CncType.Maka_OWF || Core.SawType == CncType.Gannomat;
    [XmlIgnore] public List<BeamTableOrientation> AvailableLengthOrientationSides => new()
        { BeamTableOrientation.LeftToRight, BeamTableOrientation.RightToLeft };

    /// <summary>
    /// Starts at FenceSide, the first of the three width options.
    /// </summary>
    private BeamTableOrientation _widthOrientation = BeamTableOrientation.FenceSide;

    public BeamTableOrientation WidthOrientation
    {
        get
        {
            // Default and RightToLeft are replaced by FenceSide directly in the field, without
            // SetProperty. A stored RightToLeft reads back as FenceSide, while other values such
            // as TableSide pass through unchanged.
            if (_widthOrientation == BeamTableOrientation.Default || _widthOrientation == BeamTableOrientation.RightToLeft)
                _widthOrientation = BeamTableOrientation.FenceSide;
         
            return _widthOrientation;
        }
        set => SetProperty(ref _widthOrientation, value);
    }
    [XmlIgnore]
    public bool WidthOrientationVisible => Core.SawType == CncType.Maka_OWF || Core.SawType == CncType.Gannomat;
    [XmlIgnore] public List<BeamTableOrientation> AvailableWidthOrientationSides => new()
        { BeamTableOrientation.FenceSide, BeamTableOrientation.TableSide, BeamTableOrientation.FenceOppsiteSide };
    [XmlIgnore]
    public bool ExportFrontSlotCutAsSlotVisible => Core.SawType == CncType.Weinmann_BTL;
    


    private bool _exportFrontSlotCutAsSlot;

    public bool ExportFrontSlotCutAsSlot
    {
        get => _exportFrontSlotCutAsSlot;
        set => SetProperty(ref _exportFrontSlotCutAsSlot, value);
    }
    [XmlIgnore]
    public bool CollectFramesByAssemblyVisible => Core.SawType == CncType.HundeggerBvx ||  Core.SawType == CncType.Gannomat_BTL;
    

    /// <summary>
    /// Frames are collected by host or by assembly; the choice is shown for HundeggerBvx and
    /// Gannomat_BTL.
    /// </summary>
    private CollectMemberBy _collectFramesBy;

    public CollectMemberBy CollectFramesBy
    {
        get => _collectFramesBy;
        set => SetProperty(ref _collectFramesBy, value);
    }

    [XmlIgnore] public List<CollectMemberBy> AvailableCollectFrameMembersBy => new()
        { CollectMemberBy.Host,CollectMemberBy.Assembly };


    /// <summary>
    /// Rebuilds the file-separation parameter list from the given document and then re-selects
    /// SeparateFilesParameter against it. Failures while reading the model are swallowed, so the
    /// list falls back to the None entry alone. Exceptions outside that inner block are also
    /// swallowed.
    /// </summary>
    internal void FillAvailableParametersForElementsFileSeparation(Document doc)
    {
        try
        {
            // The None entry goes first and is never removed, so index 0 is valid for the fallback
            // selection below.
            AvailableFileSeparationParameters =
                [ParameterInfoBase.GetNoneParameterInfoBase()];

            // Errors while querying the model are ignored so the None-only list still reaches the
            // selection step.
            try
            {
                // Only the first non-type structural framing instance is inspected. Parameters
                // that exist only on other framing members are not offered, and a model with no
                // framing yields just None.
                var element =
                    new FilteredElementCollector(doc).WhereElementIsNotElementType().OfCategoryId(
                            ElementIdWrapper.Create((long)BuiltInCategory.OST_StructuralFraming))
                        .FirstOrDefault();

                if (element != null)
                {
                    // Only parameters whose data type is SpecTypeId.String.Text are collected.
                    var elementParams =
                        ParameterInfoBase.GetAllParametersFromElement(element, false, SpecTypeId.String.Text);

                    elementParams = elementParams.FindAll(x => x.ParameterGroup == GroupTypeId.IdentityData);
                    
                    // Looked up on the instance or its type and added after the group filter, so
                    // Usage is listed even if it belongs to another group.
                    Parameter usageParam = element.GetParameter_InstanceOrType("Usage")!; 
                    if (usageParam is not null)
                    {
                        elementParams.Add(ParameterInfoBase.CreateParameterInfoBase(usageParam));
                    }
                    

                    if (!elementParams.IsNullOrEmptyIList())
                    {
                        // Sorted by Name with AlphanumComparatorIvariantCultureInfo and appended
                        // after the None entry, so None stays first.
                        elementParams = elementParams.OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>())
                            .ToList();
                        AvailableFileSeparationParameters.AddRange(elementParams);
                    }
                }
            }
            catch
            {
            }

            // With no previous value, None is selected. A previous value that matches an entry by
            // ParameterInfoBase.AreEqual is replaced by that entry's instance from the new list,
            // so the selection is an object the list actually holds. An unmatched value falls back
            // to None. The assignment goes through the property so SetProperty sees it.
            SeparateFilesParameter = _separateFilesParameter is null
                ? AvailableFileSeparationParameters[0]
                : AvailableFileSeparationParameters.Any(x => ParameterInfoBase.AreEqual(x, _separateFilesParameter))
                    ? AvailableFileSeparationParameters.Find(x => ParameterInfoBase.AreEqual(x, _separateFilesParameter))
                    : AvailableFileSeparationParameters[0];
        }
        catch
        {
        }
    }
}
