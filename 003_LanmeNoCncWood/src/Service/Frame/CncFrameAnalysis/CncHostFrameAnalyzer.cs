/*
 * Turns each CNC frame into a parsed host that later steps consume. The layers are sorted first,
 * the parsed host and its bounding planes are built, and each layer is sent to one analyzer chosen
 * by its kind. Each resulting layer then gets its sills and boundary. Once all layers are parsed,
 * a fixed chain of passes runs: siding trimming and nailing, sheathing nailing, gluing and
 * nesting, member positions, secondary-frame nailing and the composite boundary. Each pass is
 * switched on by the saw type or the export configuration and replaces the parsed host with its
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.LayerBoundary;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    /// <summary>
    /// LayerSorter, ParsedFrameProvider, HostBoundingPlanesProvider, FrameAnalyzerConfig,
    /// FramingLayerAnalyzer and SheathingLayerAnalyzer are used without null checks, so they must
    /// be set before Analyze. CltAnalyzer, RotationCalculatorProvider, SillsAnalyzer and
    /// PanelsForCutsInsideLayerAnalyzer are checked for null before use.
    /// </summary>
    public class CncHostFrameAnalyzer : ICncHostFrameAnalyzer
    {
        /// <summary>
        /// These helpers are built once in the constructor for the given document and shared by
        /// every frame this instance analyzes.
        /// </summary>
        private SidingsTrimmer _sidingsTrimmer;
        private SidingsNailer _sidingsNailer;
        private SheathingLayerNailer _sheathingLayerNailer;
        private LayerBoundaryCalculatorBase _layerBoundaryCalculator;
        private MembersPositionLayoutCalculator _membersPositionLayoutCalculator;
        private SecondaryFrameNailing _secondaryFrameNailing;

        public DocumentContainer DocH { get; set; }

        /// <summary>
        /// When true, Analyze posts an "n of total" status for each frame, with the host element's
        /// id and mark.
        /// </summary>
        public bool SetFramesCountStatus { get; set; } = true;

        public IParsedHostProvider ParsedFrameProvider { get; set; }

        public ILayerSorter LayerSorter { get; set; }

        public IBeamsLayerAnalyzer FramingLayerAnalyzer { get; set; }

        public IPanelLayerAnalyzer SheathingLayerAnalyzer { get; set; }

        public ICltLayerAnalyzer CltAnalyzer { get; set; }

        public ICltLayerAnalyzer PanelsForCutsInsideLayerAnalyzer { get; set; }

        public IBrickLayerAnalyzer BrickLayerAnalyzer { get; set; }

        public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }

        public IRotationCalculatorProvider RotationCalculatorProvider { get; set; }

        public IParsedFrameBoundingPlanesProvider HostBoundingPlanesProvider { get; set; }

        public OpeningSillsAnalyzer SillsAnalyzer { get; set; }

        /// <summary>
        /// Used without a null check, so it must be set whenever sheathing nesting is enabled by
        /// the saw type and the configuration.
        /// </summary>
        public SheathingNester SheathingNester { get; set; }

        public CncHostFrameAnalyzer(DocumentContainer docH, bool setFramesCountStatus, LayerBoundaryCalculatorBase layerBoundaryCalculator)
        {
            DocH = docH;
            SetFramesCountStatus = setFramesCountStatus;
            _sidingsNailer = new SidingsNailer(docH);
            _sidingsTrimmer = new SidingsTrimmer(docH);
            _sheathingLayerNailer = new SheathingLayerNailer(docH);
            // A null calculator is replaced by the dummy, so AnalyzeFrame can call Calculate on
            // every layer without checking.
            _layerBoundaryCalculator = layerBoundaryCalculator ?? LayerBoundaryCalculatorDummy.Create();
            _membersPositionLayoutCalculator = MembersPositionLayoutCalculator.Create(docH);
            _secondaryFrameNailing = SecondaryFrameNailing.Create(docH);
        }

        /// <summary>
        /// Frames are analyzed in list order, and the counter gives a 1-based position, for example
        /// "3 of 7".
        /// </summary>
        public List<IParsedHost> Analyze(List<ICncFrame> frames)
        {
            var parsedFrames = new List<IParsedHost>();
            int nr = 0;
            foreach (var frame in frames)
            {
                if (SetFramesCountStatus)
                {
                    ProgressUtilities.SetStatus(ProgressMessagesService.GetFormatMessageMessage("AnalyzingFrame",
                        new List<object>() { ++nr, frames.Count, frame.GetHostElement().Id.IntOrLong(), frame.GetHostElement().GetMark() }));
                }

                IParsedHost parsedFrame = AnalyzeFrame(frame);
                // Null results are dropped, so the returned list can be shorter than the input. A
                // frame without bounding planes is still returned, just with no parsed layers.
                if (parsedFrame != null)
                {
                    parsedFrames.Add(parsedFrame);
                }
            }

            return parsedFrames;
        }

        public IParsedHost AnalyzeFrame(ICncFrame frame)
        {
            // Sorting runs first, so every layer model has its LayerIndex before the loop below
            // reads layers in sorted order and copies indices into parsed layers.
            frame.SetLayers(LayerSorter.SortLayers(frame.GetLayers()));
            IParsedHost parsedFrame = ParsedFrameProvider.Provide(DocH);
            parsedFrame.Frame = frame;
            parsedFrame.BP = HostBoundingPlanesProvider.Provide(frame);

            parsedFrame.FrameVectors = frame.GetFrameVectors();

            // With no bounding planes there is no frame space to place layers in, so the host is
            // returned before rotation and layer analysis.
            if (parsedFrame.BP == null)
            {
                return parsedFrame;
            }

            // If no rotation provider is set, RotationToXYZTransform stays null.
            parsedFrame.RotationToXYZTransform = RotationCalculatorProvider?.Provide(parsedFrame).Invoke(parsedFrame.BP);

            int nr = 0;
            foreach (var layerM in frame.GetLayers())
            {
                ProgressUtilities.SetComment(ProgressMessagesService.GetFormatMessageMessage("AnalyzingLayers",
                    new List<object>() { ++nr, frame.GetLayers().Count, frame.GetHostElement().Id.IntOrLong(), frame.GetHostElement().GetMark() }), false);

                IParsedLayer layer = null;
                // A main-frame layer takes the CLT path when the export type is CLT panels, or
                // when it holds parts but no elements. For example, a main layer with 0 elements
                // and 4 parts goes to the CLT analyzer even when the export type is not CLT.
                bool isCltMainFrame = (FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportLayers == ExporteLayersType.CLTPanel || (layerM.LayerElements.IsNullOrEmptyIList() && !layerM.LayerParts.IsNullOrEmptyIList()))
                                      && layerM.LayerDesignation == LayerDesignationType.MainFrame;

                // The branch order matters: CLT main frame, then sheathing, brick, framing or
                // main, and finally the fallback. A layer goes only to the first branch that
                // matches.
                if (isCltMainFrame)
                {
                    FilterOutBuiltInPlaceElementsAndAddLinkedElements(frame, layerM);
                    layer = CltAnalyzer?.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layerM));
                }
                else if (layerM.IsSheating())
                {
                    // When a CLT analyzer is configured, sheathing layers go through it as well,
                    // and the nailing-free-zone handling below is skipped.
                    if (CltAnalyzer != null)
                    {
                        layer = CltAnalyzer.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layerM));
                    }
                    else
                    {
                        layer = SheathingLayerAnalyzer.Analyze(parsedFrame, layerM, FrameAnalyzerConfig);

                        //If element has stiderzonefree, add stegreifte elements as storno relief (Hole)
                        if (!layerM.LayerNailingFreeZoneElements.IsNullOrEmptyIList())
                        {
                            // The nailing-free-zone elements are parsed as beams, and their parsed
                            // beams are attached to the sheathing layer. If the analyzer returns
                            // any type other than ParsedFaramingLayer, nothing is attached.
                            var stegreifteLayer = FramingLayerAnalyzer.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layerM, nailingFreeZoneElements: true));
                            if (stegreifteLayer is ParsedFaramingLayer parsedFaramingLayer)
                            {
                                layer.LayerFreeNailingZoneElements = parsedFaramingLayer.ParsedBeams?.Select(x => x.ParsedBeam).Cast<IParsedElement>().ToList<IParsedElement>();
                            }
                        }
                    }
                }
                else if (layerM.IsBrickLayer())
                {
                    layer = BrickLayerAnalyzer.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layerM));
                }
                else if (layerM.LayerDesignation == LayerDesignationType.MainFrame || layerM.LayerElements.IsNotEmpty())
                {
                    FilterOutBuiltInPlaceElementsAndAddLinkedElements(frame, layerM);

                    layer = FramingLayerAnalyzer.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layerM));
                    // When parts must also be analyzed, the framing layer and the parts layer are
                    // wrapped in one combined layer. The index and virtual flag are copied onto
                    // the wrapper from the layer model.
                    if (AnalyzePartsInFramingLayer(layerM))
                    {
                        IParsedPanelingLayer partsLayer = AnalyzePartsInMainFrame(parsedFrame, layerM);

                        layer = ParsedLayerCombined.Create(layerM)
                            .SetFramingLayer(layer as IParsedFramingLayer)
                            .SetPartsLayer(partsLayer);
                        layer.LayerIndex = layerM.LayerIndex;
                        layer.IsVirtual = layerM.IsVirtual;
                    }
                }
                else
                {
                    // This fallback handles a layer that is not main frame and has no elements,
                    // for example parts only.
                    layer = CltAnalyzer == null ?
                        SheathingLayerAnalyzer.Analyze(parsedFrame, layerM, FrameAnalyzerConfig) :
                        CltAnalyzer.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layerM));
                }

                // A null layer, such as from the CLT branch when CltAnalyzer is not set, is not
                // added to the host.
                if (layer != null)
                {
                    if (!layerM.LayerOpeningSills.IsNullOrEmptyIList() && SillsAnalyzer != null)
                    {
                        layer.Sills = SillsAnalyzer.Analyze(new BeamsLayerAnalyzerArgs(parsedFrame, layerM));
                    }

                    // The calculator may return a different layer instance, so the result is
                    // reassigned before it is added.
                    layer = _layerBoundaryCalculator.Calculate(parsedFrame, layer);

                    parsedFrame.ParsedLayers.Add(layer);
                }
            }

            // The post-passes run in this order, and each one receives the host returned by the
            // previous one. Siding trimming, for example, runs before siding nailing.
            if (!parsedFrame.ParsedLayers.IsNullOrEmptyIList())
            {
                if (PerformSidingTrimmingByConfiguration())
                {
                    // Each parsed layer is tested through its FirstLayer(), so a combined layer
                    // counts by that layer.
                    if (parsedFrame.ParsedLayers.Any(parsedLayer => parsedLayer.FirstLayer().IsSidingLayer()))
                    {
                        parsedFrame = _sidingsTrimmer.Trim(parsedFrame);
                    }
                }

                if (this.PerformNailingForSidingsByConfiguration())
                {
                    if (parsedFrame.ParsedLayers.Any(parsedLayer => parsedLayer.FirstLayer().IsSidingLayer()))
                    {
                        parsedFrame = _sidingsNailer.AddNailsForEachSiding(parsedFrame);
                    }
                }

                // For sheathing, nailing runs first, then gluing, then nesting into stock parts.
                // Each step has its own switch.
                if (parsedFrame.ParsedLayers.Any(parsedLayer => parsedLayer.FirstLayer().IsSheating()))
                {
                    if (PerformNailingForSheathingsByConfiguration())
                    {
                        parsedFrame = _sheathingLayerNailer.CalculateNailingLinesForSheathingLayers(parsedFrame);
                    }

                    if (PerformGluingForSheathingsByConfiguration())
                    {
                        parsedFrame = SheathingLayerGluer.CalculateGlueLinesForSheathingLayers(parsedFrame);
                    }

                    if (PerformSheathingNestingIntoStockParts())
                    {
                        parsedFrame = this.SheathingNester.NestParts(parsedFrame, false);
                    }
                }

                if (FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.ExportMembersPositionsForLaseGCodeCode)
                {
                    parsedFrame = _membersPositionLayoutCalculator.Calculate(parsedFrame);
                }

                if (PerformSecondaryFrameNailingToMainFrame())
                {
                    parsedFrame = _secondaryFrameNailing.Nail(parsedFrame);
                }

                // The composite boundary is computed last, after every other pass, and replaces
                // the bounding planes with a boundary taken over all parsed layers.
                if (FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportCompositeLayers)
                {
                    parsedFrame.BP = parsedFrame.GetBoundaryByAllLayers();
                }
            }

            return parsedFrame;
        }

        /// <summary>
        /// Parts are analyzed inside the framing layer only if the layer has parts and one of two
        /// conditions holds. Either the EBT-inside-main-frame option is on and the saw type allows
        /// it, or the layer was further split to parts that count as insulation by framing member
        /// type.
        /// </summary>
        private bool AnalyzePartsInFramingLayer(FrameLayerM layer)
        {
            bool analyzePartsInFramingLayerCondition = FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportEbtComponentsInsideMainFrameOptimizeForMob2
                                                       && Core.SawType.AnalyzePartsInMainFrame();

            bool analyzePartsInFramingLayerIfPartsAsInsulationPresent =
                 layer.WasSplitAdditionallySplitToParts
                 && layer.AreLayerPartsAsInsulationByFramingMemberType();

            return layer.LayerParts.IsNotEmpty() &&
                   (analyzePartsInFramingLayerCondition || analyzePartsInFramingLayerIfPartsAsInsulationPresent);
        }

        /// <summary>
        /// The cuts-inside analyzer is used only when it is set and the saw type allows parts in
        /// the main frame. Otherwise the sheathing analyzer is used. The `as` cast yields null if
        /// the result is not a paneling layer.
        /// </summary>
        private IParsedPanelingLayer AnalyzePartsInMainFrame(IParsedHost parsedFrame, FrameLayerM layer)
        {
            if (this.PanelsForCutsInsideLayerAnalyzer != null
                && Core.SawType.AnalyzePartsInMainFrame())
            {
                return this.PanelsForCutsInsideLayerAnalyzer.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layer)) as IParsedPanelingLayer;
            }

            return this.SheathingLayerAnalyzer.Analyze(parsedFrame, layer, this.FrameAnalyzerConfig) as IParsedPanelingLayer;
        }

        /// <summary>
        /// Hosts that are views, family instances, direct shapes or trusses are left unfiltered.
        /// Any exception is swallowed, so a layer can end up partly filtered.
        /// </summary>
        private static void FilterOutBuiltInPlaceElementsAndAddLinkedElements(ICncFrame frame, FrameLayerM layer)
        {
            try
            {
                if (frame.GetHostElement() is View || frame.GetHostElement() is FamilyInstance || frame.GetHostElement() is DirectShape || frame.GetHostElement() is Autodesk.Revit.DB.Structure.Truss)
                {
                    return;
                }

                // An element is removed only if it is not a pad for this layer and its
                // exclude-from-assembly parameter, read from instance or type, is true.
                bool predicate(Element element)
                {
                    return !layer.MemberIsPad(element) && element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE);
                };

                // The same rule is applied to the element, part and excluded-element lists. Each
                // list is changed in place on the layer model.
                if (!layer.LayerElements.IsNullOrEmptyIList())
                {
                    layer.LayerElements.RemoveAll(element => predicate(element));
                }

                if (!layer.LayerParts.IsNullOrEmptyIList())
                {
                    layer.LayerParts.RemoveAll(element => predicate(element));
                }

                if (!layer.ExcludedLayerElements.IsNullOrEmptyIList())
                {
                    layer.ExcludedLayerElements.RemoveAll(element => predicate(element));
                }
            }
            catch
            {
            }
        }

        private bool PerformNailingForSidingsByConfiguration()
        {
            return Core.SawType.PerformNailingForSidingsByConfiguration();
        }

        private bool PerformNailingForSheathingsByConfiguration()
        {
            return Core.SawType.PerformNailingForSheathingsByConfiguration();
        }

        private bool PerformGluingForSheathingsByConfiguration()
        {
            return Core.SawType.PerformGluingForSheathingsByConfiguration();
        }

        /// <summary>
        /// Nesting needs both the saw type and the advanced nesting setting to allow it.
        /// </summary>
        private bool PerformSheathingNestingIntoStockParts()
        {
            return Core.SawType.SheathingNestingByStockAvailable() && FrameAnalyzerConfig.AdvancedConfig.SheathingNestingConfigSettings.Perform;
        }

        private bool PerformSidingTrimmingByConfiguration()
        {
            return Core.SawType.PerformSidingTrimmingByConfiguration();
        }

        /// <summary>
        /// Secondary-frame nailing runs only when the saw type shows additional frames and at least
        /// one secondary framing configuration has nailing enabled. An empty configuration list
        /// gives false.
        /// </summary>
        private bool PerformSecondaryFrameNailingToMainFrame()
        {
            if (Core.SawType.AdditionalFramesTreeNodeVisibleAvailable())
            {
                return FrameAnalyzerConfig.AdvancedConfig.SecondaryFramingConfig.Configurations.Any(x => x.FramingNailSettings.Perform);
            }

            return false;
        }
    }
}
