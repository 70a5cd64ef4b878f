/*
 * Turns the trim outlines of a siding (sheathing) layer into CNC cutting operations and
 * blocked-area operations, and appends them to the layer's Operations list. TrimSidings cuts the
 * openings first through TrimSidingOpenings, then the outer edges, and both paths call
 * TrimByCurves to turn curves into point-to-point and arc operations. When the export is merged
 * into one file, TrimSidings only stores the top and bottom edge cuts in the layer's
 * SidingsTrimOperations. ConnectSidingTrimingTopBottomOperations later moves those stored cuts
 * into the operation lists, either joined across all frames onto the first frame, or frame by
 * frame. Create an instance with New, then call SetBlockedAreaCreator and SetOperationsAnalyzer
 * before any trimming, because those collaborators are only assigned there.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities.Extensions;
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// Builder-configured worker that holds no per-call state: each public call reads its inputs
    /// and writes results straight into the HostLayer objects passed in.
    /// </summary>
    public class SidingLayerTrimmer
    {
        /// <summary>
        /// Supplies the Revit Document used for unit conversion, the short-curve tolerance and
        /// operation creation.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Creates blocked-area loops and operations around trim curves; null until
        /// SetBlockedAreaCreator is called, and it is dereferenced whenever a blocked area is
        /// requested.
        /// </summary>
        private BlockedAreaCreator _blockedAreaCreator;
        /// <summary>
        /// Creates the PP, arc and start-reference operations; null until SetOperationsAnalyzer is
        /// called, and every trimming path dereferences it.
        /// </summary>
        private ComponentOperationsAnalyzer _operationsAnalyzer;
        /// <summary>
        /// Конструктор.
        /// </summary>
        private SidingLayerTrimmer(DocumentContainer docH)
        {
            _docH = docH;
        }



        /// <summary>
        /// Factory entry point; the returned instance still needs both setters before TrimSidings
        /// or ConnectSidingTrimingTopBottomOperations can run.
        /// </summary>
        public static SidingLayerTrimmer New(DocumentContainer docH)
        {
            return new SidingLayerTrimmer(docH);
        }
        /// <summary>
        /// Returns this so the setters can be chained after New.
        /// </summary>
        public SidingLayerTrimmer SetBlockedAreaCreator(BlockedAreaCreator blockedAreaCreator)
        {
            _blockedAreaCreator = blockedAreaCreator;
            return this;
        }

        public SidingLayerTrimmer SetOperationsAnalyzer(ComponentOperationsAnalyzer operationsAnalyzer)
        {
            _operationsAnalyzer = operationsAnalyzer;
            return this;
        }

        private void TrimSidingsNewNotImplemented(StreamWriter wr, LayeredHostM analyzedFrame,
            IParsedSidingLayer sidingsLayer)
        {
            try
            {
                _ = sidingsLayer.SidingTrimming;
            }
            catch (Exception)
            {

            }
        }
        
        /// <summary>
        /// Order matters here: opening cuts are appended to wL.Operations first, then top, bottom,
        /// left and right edge cuts, then edge blocked areas. The collected lists stay per side so
        /// that several trim profiles on the same side end up in one group behind a single start
        /// operation.
        /// </summary>
        public void TrimSidings(IParsedHost parsedHostFrame, HostLayer wL,
            IParsedSidingLayer parsedLayer, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {

            // Runs first so that opening operations come before every edge operation in
            // wL.Operations.
            TrimSidingOpenings(parsedHostFrame, wL, parsedLayer, frameAnalyzerConfig);
            var layerPlane = wL.ParsedLayer.CurvesParsingPlane;

            // Control code used for the start-reference operations only; the cut operations
            // themselves take the ControlCode of their side's trimming config.
            var controlCode = 2;


            // A side whose trimming config is null is skipped entirely, because each side block
            // below checks its config before doing anything.
            var ssExtBottomConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.ExteriorBottom);
            var ssExtTopConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.ExteriorTop);
            var ssExtLeftConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.ExteriorLeft);
            var ssExtRightConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.ExteriorRight);

            // Blocked-area settings are looked up per side with the same SidingTrimmingType keys
            // as the trimming settings.
            var ssExtBottomConfBlockConf = frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.GetConfig(SidingTrimmingType.ExteriorBottom);
            var ssExtTopConfBlockConf = frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.GetConfig(SidingTrimmingType.ExteriorTop);
            var ssExtLeftConfBlockConf = frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.GetConfig(SidingTrimmingType.ExteriorLeft);
            var ssExtRightConfBlockConf = frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.GetConfig(SidingTrimmingType.ExteriorRight);

            // Accumulators across all profiles, so a side that appears in several profiles still
            // produces one sorted group.
            var ssExtBottomTrimList = new List<ComponentOperation>();
            var ssExtTopTrimList = new List<ComponentOperation>();
            var ssExtLeftTrimList = new List<ComponentOperation>();
            var ssExtRightTrimList = new List<ComponentOperation>();

            // Blocked-area operations from all four sides are collected here and appended after
            // every edge cut.
            var blockedAreaList = new List<ComponentOperation>();

            // Carries the layer side (exterior or interior of the core) and the parsing plane to
            // the blocked-area creator.
            SheetLayersCombinedTrimmingInfo combinedLayer = new SheetLayersCombinedTrimmingInfo();
            combinedLayer.LayerType = wL.IsExteriorFromCore ? LayerType.ExteriorFromCore : LayerType.InteriorFromCore;
            combinedLayer.LayerPlane = layerPlane;

            // Only components that have a parsed element contribute to the bounding planes;
            // FindAll returns an empty list rather than null when none match.
            var components = wL.Components.FindAll(x => x.ParsedElement != null);
            // Bounding planes enclosing the remaining components, in the frame's own vectors;
            // GetSideCurves uses one face of it per side to project and clip the profile curves.
            var sidingsBoundary = components == null
                ? null
                : BoundingPlanesUtils.CreateBoundingPlanes(components.Select(x => x.ParsedElement.BP).ToList(),
                    parsedHostFrame.FrameVectors);

            // Each profile can supply curves for any subset of the four sides; empty or null side
            // lists are skipped.
            foreach (var profile in parsedLayer.GetSidingsTrimWithOffsetProfiles())
            {
                #region BelowCurves

                // Bottom edge: processed only when the profile has bottom curves and an
                // ExteriorBottom trimming config exists.
                if (!profile.BottomCurves.IsNullOrEmptyIList() && ssExtBottomConf != null)
                {
                    // Curves are projected onto the bottom face of the components' bounds and
                    // clipped to them; nothing is emitted when none survive.
                    var sideCurves = GetSideCurves(sidingsBoundary, sidingsBoundary.Bottom, profile.BottomCurves);

                    if (sideCurves.IsNotEmpty())
                    {
                        // Returns cut operations and blocked-area data for this side; either part
                        // may be empty.
                        var sideProcessingResult =
                            ProcessSideForTrimAndBlockedArea(frameAnalyzerConfig, parsedHostFrame, wL,
                                combinedLayer, layerPlane, sideCurves, ssExtBottomConf, ssExtBottomConfBlockConf);

                        // Cuts are held back here and emitted after the loop, so ordering and
                        // start operations are applied once per side.
                        if (sideProcessingResult.TrimOperations.IsNotEmpty())
                            ssExtBottomTrimList.AddRange(sideProcessingResult.TrimOperations);

                        // Blocked-area loops go to the layer's geometry list right away, while
                        // their operations wait in blockedAreaList until the end.
                        if (sideProcessingResult.BlockedAreaOperations != null)
                        {
                            wL.BlockedAreasLoops.AddRange(sideProcessingResult.BlockedAreasLoops);
                            blockedAreaList.AddRange(sideProcessingResult.BlockedAreaOperations);
                        }
                    }
                }

                #endregion

                #region AboveCurves

                // Top edge: the same steps as the bottom, with the top face of the bounds and the
                // ExteriorTop configs.
                if (!profile.TopCurves.IsNullOrEmptyIList() && ssExtTopConf != null)
                {
                    var sideCurves = GetSideCurves(sidingsBoundary, sidingsBoundary.Top, profile.TopCurves);

                    if (sideCurves.IsNotEmpty())
                    {
                        var sideProcessingResult =
                            ProcessSideForTrimAndBlockedArea(frameAnalyzerConfig, parsedHostFrame, wL,
                                combinedLayer, layerPlane, sideCurves, ssExtTopConf, ssExtTopConfBlockConf);

                        if (sideProcessingResult.TrimOperations.IsNotEmpty())
                            ssExtTopTrimList.AddRange(sideProcessingResult.TrimOperations);

                        if (sideProcessingResult.BlockedAreaOperations != null)
                        {
                            wL.BlockedAreasLoops.AddRange(sideProcessingResult.BlockedAreasLoops);
                            blockedAreaList.AddRange(sideProcessingResult.BlockedAreaOperations);
                        }
                    }
                }

                #endregion

                #region LeftSideCurves

                // Left edge: the same steps, with the left face and the ExteriorLeft configs.
                if (!profile.LeftSideCurves.IsNullOrEmptyIList() && ssExtLeftConf != null)
                {
                    var sideCurves = GetSideCurves(sidingsBoundary, sidingsBoundary.Left, profile.LeftSideCurves);

                    if (sideCurves.IsNotEmpty())
                    {
                        var sideProcessingResult =
                            ProcessSideForTrimAndBlockedArea(frameAnalyzerConfig, parsedHostFrame, wL,
                                combinedLayer, layerPlane, sideCurves, ssExtLeftConf, ssExtLeftConfBlockConf);

                        if (sideProcessingResult.TrimOperations.IsNotEmpty())
                            ssExtLeftTrimList.AddRange(sideProcessingResult.TrimOperations);

                        if (sideProcessingResult.BlockedAreaOperations != null)
                        {
                            wL.BlockedAreasLoops.AddRange(sideProcessingResult.BlockedAreasLoops);
                            blockedAreaList.AddRange(sideProcessingResult.BlockedAreaOperations);
                        }
                    }
                }

                #endregion

                #region RightSideCurves

                // Right edge: the same steps, with the right face and the ExteriorRight configs.
                if (!profile.RightSideCurves.IsNullOrEmptyIList() && ssExtRightConf != null)
                {
                    var sideCurves = GetSideCurves(sidingsBoundary, sidingsBoundary.Right, profile.RightSideCurves);

                    if (sideCurves.IsNotEmpty())
                    {
                        var sideProcessingResult =
                            ProcessSideForTrimAndBlockedArea(frameAnalyzerConfig, parsedHostFrame, wL,
                                combinedLayer, layerPlane, sideCurves, ssExtRightConf, ssExtRightConfBlockConf);

                        if (sideProcessingResult.TrimOperations.IsNotEmpty())
                            ssExtRightTrimList.AddRange(sideProcessingResult.TrimOperations);

                        if (sideProcessingResult.BlockedAreaOperations != null)
                        {
                            wL.BlockedAreasLoops.AddRange(sideProcessingResult.BlockedAreasLoops);
                            blockedAreaList.AddRange(sideProcessingResult.BlockedAreaOperations);
                        }
                    }
                }

                #endregion
            }

            #region Operation lists handling

            // сортировка производится для удобства отладки

            if (!ssExtTopTrimList.IsNullOrEmptyIList())
            {
                ssExtTopTrimList = ssExtTopTrimList.OrderBy(x => x.lx).ToList();
                // When the assembly station joins frames into one file and merges the siding
                // trimming line, top cuts are only stored on the layer.
                // ConnectSidingTrimingTopBottomOperations later emits them, possibly joined with
                // the next frames; any earlier stored Top is replaced rather than extended.
                if (frameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile && 
                                        frameAnalyzerConfig.ExportConfig.AssemblyStationConfig.MergeSidingTrimmingLine)
                {
                    wL.SidingsTrimOperations.Top = (new TrimOperationsWithConfig(ssExtTopConf, ssExtTopTrimList));
                }
                else
                {
                    // Otherwise the group is emitted directly: a start-reference operation built
                    // from the side's command code, then the sorted cuts.
                    wL.Operations.Add(_operationsAnalyzer.CreateStartOperationRef(ssExtTopConf.CommandCode, controlCode));
                    wL.Operations.AddRange(ssExtTopTrimList);
                }
            }

            // Bottom cuts follow the same store-or-emit rule as the top; stored cuts go to
            // SidingsTrimOperations.Bottom.
            if (!ssExtBottomTrimList.IsNullOrEmptyIList())
            {
                ssExtBottomTrimList = ssExtBottomTrimList.OrderBy(x => x.lx).ToList();
                if (frameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile && 
                    frameAnalyzerConfig.ExportConfig.AssemblyStationConfig.MergeSidingTrimmingLine)
                {
                    wL.SidingsTrimOperations.Bottom = (new TrimOperationsWithConfig(ssExtBottomConf, ssExtBottomTrimList));
                }
                else
                {
                    wL.Operations.Add(_operationsAnalyzer.CreateStartOperationRef(ssExtBottomConf.CommandCode, controlCode));
                    wL.Operations.AddRange(ssExtBottomTrimList);
                }
            }

            // Left and right edge cuts are never stored for merging; they are always emitted
            // directly.
            if (!ssExtLeftTrimList.IsNullOrEmptyIList())
            {
                ssExtLeftTrimList = ssExtLeftTrimList.OrderBy(x => x.lx).ToList();
                // Sorting by lx happens first and the cut-direction sort on ly second; LINQ
                // ordering is stable, so points with equal ly keep their lx order.
                ssExtLeftTrimList = OrderPPByCutDirecion(ssExtLeftTrimList, ssExtLeftConf.CutDirection);

                wL.Operations.Add(_operationsAnalyzer.CreateStartOperationRef(ssExtLeftConf.CommandCode, controlCode));
                wL.Operations.AddRange(ssExtLeftTrimList);
            }

            if (!ssExtRightTrimList.IsNullOrEmptyIList())
            {
                ssExtRightTrimList = ssExtRightTrimList.OrderBy(x => x.lx).ToList();
                ssExtRightTrimList = OrderPPByCutDirecion(ssExtRightTrimList, ssExtRightConf.CutDirection);

                wL.Operations.Add(_operationsAnalyzer.CreateStartOperationRef(ssExtRightConf.CommandCode, controlCode));
                wL.Operations.AddRange(ssExtRightTrimList);
            }

            // Edge blocked areas end the layer's list and come after all edge cut groups.
            if (!blockedAreaList.IsNullOrEmptyIList())
            {
                wL.Operations.AddRange(blockedAreaList);
            }

            #endregion
        }

        /// <summary>
        /// Reorders only when every operation is a PP (point-to-point) move. Up sorts by ly
        /// descending, Bottom sorts by ly ascending, and any other direction returns the list
        /// unchanged. Example: PP points at ly 100, 900, 500 become 900, 500, 100 for Up and 100,
        /// 500, 900 for Bottom.
        /// </summary>
        private List<ComponentOperation> OrderPPByCutDirecion(List<ComponentOperation> operations,
            SidingTrimmingCutDirection cutDirection)
        {
            // A single arc or other operation type keeps the original sequence, because reordering
            // would separate an arc from the points it connects.
            if (operations.All(o => o.OperationType == ComponentOperationType.PP))
            {
                if (cutDirection == SidingTrimmingCutDirection.Up)
                {
                    return operations.OrderByDescending(o => o.ly).ToList();
                }

                if (cutDirection == SidingTrimmingCutDirection.Bottom)
                {
                    return operations.OrderBy(o => o.ly).ToList();
                }
            }

            // Also reached when the list is mixed or the direction is neither Up nor Bottom; the
            // same list instance is returned.
            return operations;
        }

        /// <summary>
        /// Builds the cuts and blocked areas for one edge side. The two parts are independent: a
        /// blocked area can be produced even when the side's trimming Perform flag is false.
        /// </summary>
        private SideProcessingResult ProcessSideForTrimAndBlockedArea(FrameAnalyzerConfiguration frameAnalyzerConfig,
                                                                      IParsedHost parsedHostFrame,
                                                                      HostLayer wL,
                                                                      SheetLayersCombinedTrimmingInfo combinedLayer,
                                                                      Plane layerPlane,
                                                                      List<Curve> curves,
                                                                      SidingTrimmingConfigItem trimConfig,
                                                                      SidingBlockedAreaConfigItem blockedAreaConfigItem)
        {
            var result = new SideProcessingResult();

            // Cuts are made only when the side's config asks for them; an empty TrimByCurves
            // result leaves result.TrimOperations as initialised by SideProcessingResult.
            if (trimConfig.Perform && !curves.IsNullOrEmptyIList())
            {
                // The frame's bounding planes are passed on so the operation coordinates are
                // measured against the whole frame.
                var trimOperations = TrimByCurves(frameAnalyzerConfig, parsedHostFrame.BP, layerPlane, wL,
                                                curves, trimConfig.ControlCode, trimConfig.CommandCode,
                                                trimConfig.CutStartOffset, trimConfig.CutEndOffset, trimConfig.TiltAngle);
                if (!trimOperations.IsNullOrEmptyIList())
                {
                    result.TrimOperations = trimOperations;
                }
            }

            // Blocked areas need the global SidingBlockedArea switch and a non-zero offset for
            // this side; a zero offset turns the blocked area off.
            if (frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.Perform && !blockedAreaConfigItem.BlockedAreaOffset.IsDoublesEqual(0d))
            {
                var curvesAndLayers = new List<CurveAndLayers>();
                // Each curve is wrapped on its own, tied to this single layer and its parsed
                // layer, so the creator treats the curves as separate segments.
                curvesAndLayers.AddRange(curves.Select(x => new CurveAndLayers()
                {
                    TrimCurve = x,
                    Layers = new List<HostLayer> { wL },
                    CombinedCurves = new List<Curve> { x },
                    PanelingLayers = new List<IParsedLayer> { wL.ParsedLayer }
                }));
                
                // Item1 of the tuple holds the blocked-area loops and Item2 the matching
                // operations.
                var blockedAreaCreationResult = this._blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig,
                                                                                                              combinedLayer,
                                                                                                              curvesAndLayers,
                                                                                                              parsedHostFrame,
                                                                                                              blockedAreaConfigItem.BlockedAreaOffset);

                // The result is taken only when the creator returned at least two operations; a
                // single operation or none discards the loops as well.
                if (!blockedAreaCreationResult.Item2.IsNullOrEmptyIList() && blockedAreaCreationResult.Item2.Count > 1)
                {
                    result.BlockedAreasLoops.AddRange(blockedAreaCreationResult.Item1);
                    result.BlockedAreaOperations.AddRange(blockedAreaCreationResult.Item2);
                }
            }

            return result;
        }

        /// <summary>
        /// Projects a side's profile curves onto one bounding plane, then clips them with the full
        /// bounding box. An empty projection gives a new empty list, so callers can test IsNotEmpty
        /// without a null check.
        /// </summary>
        private List<Curve> GetSideCurves(BoundingPlanes sidingsBoundary, Plane onPlane, List<Curve> sideCurves)
        {
            var projectedSideCurves = onPlane.Project(sideCurves);
            if (projectedSideCurves.IsNotEmpty())
            {
                return sidingsBoundary.TrimCurves(projectedSideCurves);
            }

            return new List<Curve>();
        }

        /// <summary>
        /// Вырезает проёмы в слое обшивки и добавляет операции в слой, упорядочивая резы проёмов по Lx.
        /// </summary>
        private void TrimSidingOpenings(IParsedHost parsedHostFrame, HostLayer wL, IParsedSidingLayer parsedLayer, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            // Profiles come as a collection of groups; each inner profile is handled on its own,
            // and null entries are skipped.
            var profiles = parsedLayer.GetOffsettedOpeningsProfiles();

            // With no opening profiles, nothing is added to the layer.
            if (profiles.IsEmpty())
            {
                return;
            }

            // Opening sides have their own PanelOpening* trimming and blocked-area configs,
            // separate from the exterior edge configs.
            var exOpenTopConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.PanelOpeningTop);
            var exOpenBottomConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.PanelOpeningBottom);
            var exOpenLeftConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.PanelOpeningLeft);
            var exOpenRightConf = frameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.PanelOpeningRight);

            var exOpenTopConfBlockConf = frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.GetConfig(SidingTrimmingType.PanelOpeningTop);
            var exOpenBottomConfBlockConf = frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.GetConfig(SidingTrimmingType.PanelOpeningBottom);
            var exOpenLeftConfBlockConf = frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.GetConfig(SidingTrimmingType.PanelOpeningLeft);
            var exOpenRightConfBlockConf = frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.GetConfig(SidingTrimmingType.PanelOpeningRight);

            var layerPlane = wL.ParsedLayer.CurvesParsingPlane;

            // Control code for the start-reference operations of each opening side.
            var controlCode = 2;
            // Blocked-area operations of all openings, appended after every opening cut.
            var componentsOperations = new List<ComponentOperation>();
            // Groups each profile's cut operations by that profile's smallest lx, so openings are
            // emitted from left to right in lx.
            var toSort = new Dictionary<double, List<ComponentOperation>>();

            SheetLayersCombinedTrimmingInfo combinedLayer = new SheetLayersCombinedTrimmingInfo();
            combinedLayer.LayerType = wL.IsExteriorFromCore ? LayerType.ExteriorFromCore : LayerType.InteriorFromCore;
            combinedLayer.LayerPlane = layerPlane;

            foreach (var crvs in profiles)
            {
                foreach (var profile in crvs)
                {
                    List<ComponentOperation> listOfOps = new List<ComponentOperation>();
                    if (profile == null)
                    {
                        continue;
                    }
                    // A closed opening gets one merged blocked area around its whole loop only
                    // when merging is enabled, all four opening configs exist with Perform set,
                    // and the profile's curves form a closed loop; otherwise each side gets its
                    // own blocked area.
                    var mergeCloseLoop = frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.MergeCloseLoopBlockedAreas &&
                                                                     exOpenTopConf?.Perform == true && 
                                                                     exOpenBottomConf?.Perform == true && 
                                                                     exOpenLeftConf?.Perform == true && 
                                                                     exOpenRightConf?.Perform == true &&
                                                                     profile.AllCurves.IsClosedLoop();
                    // Global switch for creating blocked areas around openings.
                    var createBlocked = frameAnalyzerConfig.AdvancedConfig.SidingBlockedArea.Perform;

                    //Left
                    if (!profile.LeftSideCurves.IsNullOrEmptyIList() && exOpenLeftConf != null)
                    {
                        // Left side cuts are the only ones built with join set to true, so
                        // connected parallel segments are merged before conversion.
                        if (exOpenLeftConf.Perform)
                        {
                            var operations = TrimByCurves(frameAnalyzerConfig, parsedHostFrame.BP, layerPlane,
                                    wL, profile.LeftSideCurves, exOpenLeftConf.ControlCode,
                                    exOpenLeftConf.CommandCode, exOpenLeftConf.CutStartOffset,
                                    exOpenLeftConf.CutEndOffset, exOpenLeftConf.TiltAngle, true);
                            if (!operations.IsNullOrEmptyIList())
                            {
                                // Left and right opening cuts are reordered by the configured cut
                                // direction; top and bottom keep the order TrimByCurves produced.
                                operations = OrderPPByCutDirecion(operations, exOpenLeftConf.CutDirection);
                                // Each side's group starts with its own start-reference operation,
                                // so a profile can hold up to four groups in the order left, top,
                                // right, bottom.
                                listOfOps.Add(_operationsAnalyzer.CreateStartOperationRef(exOpenLeftConf.CommandCode, controlCode));
                                listOfOps.AddRange(operations);
                            }
                        }

                        // A per-side blocked area is made only when the merged loop is not used
                        // and this side's offset is non-zero.
                        if (createBlocked && !mergeCloseLoop && !exOpenLeftConfBlockConf.BlockedAreaOffset.IsDoublesEqual(0d))
                        {
                            var curvesAndLayers = new List<CurveAndLayers>();
                            curvesAndLayers.AddRange(profile.LeftSideCurves.Select(x => new CurveAndLayers()
                            {
                                TrimCurve = x,
                                Layers = new List<HostLayer> { wL },
                                CombinedCurves = new List<Curve>{ x },
                                PanelingLayers = new List<IParsedLayer> { wL.ParsedLayer }
                            }));

                            var blockedAreaCreationResult = this._blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig,
                                                                                                          combinedLayer,
                                                                                                          curvesAndLayers,
                                                                                                          parsedHostFrame,
                                                                                                          exOpenLeftConfBlockConf.BlockedAreaOffset);

                            // As for the edges, a result with fewer than two operations is
                            // discarded together with its loops.
                            if (!blockedAreaCreationResult.Item2.IsNullOrEmptyIList() && blockedAreaCreationResult.Item2.Count > 1)
                            {
                                wL.BlockedAreasLoops.AddRange(blockedAreaCreationResult.Item1);
                                componentsOperations.AddRange(blockedAreaCreationResult.Item2);
                            }
                        }
                    }

                    //Top
                    if (!profile.TopCurves.IsNullOrEmptyIList() && exOpenTopConf != null)
                    {
                        // Top side of the opening: cut without joining and without cut-direction
                        // reordering.
                        if (exOpenTopConf.Perform)
                        {
                            var operations = TrimByCurves(frameAnalyzerConfig, parsedHostFrame.BP, layerPlane,
                                    wL, profile.TopCurves, exOpenTopConf.ControlCode,
                                    exOpenTopConf.CommandCode, exOpenTopConf.CutStartOffset,
                                    exOpenTopConf.CutEndOffset, exOpenTopConf.TiltAngle);
                            if (!operations.IsNullOrEmptyIList())
                            {
                                listOfOps.Add(_operationsAnalyzer.CreateStartOperationRef(exOpenTopConf.CommandCode, controlCode));
                                listOfOps.AddRange(operations);
                            }
                        }
                        if (createBlocked && !mergeCloseLoop && !exOpenTopConfBlockConf.BlockedAreaOffset.IsDoublesEqual(0d))
                        {
                            var curvesAndLayers = new List<CurveAndLayers>();
                            curvesAndLayers.AddRange(profile.TopCurves.Select(x => new CurveAndLayers()
                            {
                                TrimCurve = x,
                                Layers = new List<HostLayer> { wL },
                                CombinedCurves = new List<Curve> { x },
                                PanelingLayers = new List<IParsedLayer> { wL.ParsedLayer }
                            }));

                            var blockedAreaCreationResult = this._blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig,
                                                                                                          combinedLayer,
                                                                                                          curvesAndLayers,
                                                                                                          parsedHostFrame,
                                                                                                          exOpenTopConfBlockConf.BlockedAreaOffset);

                            if (!blockedAreaCreationResult.Item2.IsNullOrEmptyIList() && blockedAreaCreationResult.Item2.Count > 1)
                            {
                                wL.BlockedAreasLoops.AddRange(blockedAreaCreationResult.Item1);
                                componentsOperations.AddRange(blockedAreaCreationResult.Item2);
                            }
                        }
                    }

                    //Right
                    if (!profile.RightSideCurves.IsNullOrEmptyIList() && exOpenRightConf != null)
                    {
                        // Right side: the same as the left side except that curves are not joined.
                        if (exOpenRightConf.Perform)
                        {
                            var operations = TrimByCurves(frameAnalyzerConfig, parsedHostFrame.BP, layerPlane,
                                    wL, profile.RightSideCurves, exOpenRightConf.ControlCode,
                                    exOpenRightConf.CommandCode, exOpenRightConf.CutStartOffset,
                                    exOpenRightConf.CutEndOffset, exOpenRightConf.TiltAngle);
                            if (!operations.IsNullOrEmptyIList())
                            {
                                operations = OrderPPByCutDirecion(operations, exOpenRightConf.CutDirection);
                                listOfOps.Add(_operationsAnalyzer.CreateStartOperationRef(exOpenRightConf.CommandCode, controlCode));
                                listOfOps.AddRange(operations);
                            }
                        }
                        if (createBlocked && !mergeCloseLoop && !exOpenRightConfBlockConf.BlockedAreaOffset.IsDoublesEqual(0d))
                        {
                            var curvesAndLayers = new List<CurveAndLayers>();
                            curvesAndLayers.AddRange(profile.RightSideCurves.Select(x => new CurveAndLayers()
                            {
                                TrimCurve = x,
                                Layers = new List<HostLayer> { wL },
                                CombinedCurves = new List<Curve> { x },
                                PanelingLayers = new List<IParsedLayer> { wL.ParsedLayer }
                            }));

                            var blockedAreaCreationResult = this._blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig,
                                                                                                          combinedLayer,
                                                                                                          curvesAndLayers,
                                                                                                          parsedHostFrame,
                                                                                                          exOpenRightConfBlockConf.BlockedAreaOffset);

                            if (!blockedAreaCreationResult.Item2.IsNullOrEmptyIList() && blockedAreaCreationResult.Item2.Count > 1)
                            {
                                wL.BlockedAreasLoops.AddRange(blockedAreaCreationResult.Item1);
                                componentsOperations.AddRange(blockedAreaCreationResult.Item2);
                            }
                        }
                    }

                    //Bottom
                    if (!profile.BottomCurves.IsNullOrEmptyIList() && exOpenBottomConf != null)
                    {
                        // Bottom side: cut without joining or reordering, the same as the top.
                        if (exOpenBottomConf.Perform)
                        {
                            var operations = TrimByCurves(frameAnalyzerConfig, parsedHostFrame.BP, layerPlane,
                                wL, profile.BottomCurves, exOpenBottomConf.ControlCode,
                                exOpenBottomConf.CommandCode, exOpenBottomConf.CutStartOffset,
                                exOpenBottomConf.CutEndOffset, exOpenBottomConf.TiltAngle);
                            if (!operations.IsNullOrEmptyIList())
                            {
                                listOfOps.Add(_operationsAnalyzer.CreateStartOperationRef(exOpenBottomConf.CommandCode, controlCode));
                                listOfOps.AddRange(operations);
                            }
                        }

                        if (createBlocked && !mergeCloseLoop && !exOpenBottomConfBlockConf.BlockedAreaOffset.IsDoublesEqual(0d))
                        {
                            var curvesAndLayers = new List<CurveAndLayers>();
                            curvesAndLayers.AddRange(profile.BottomCurves.Select(x => new CurveAndLayers()
                            {
                                TrimCurve = x,
                                Layers = new List<HostLayer> { wL },
                                CombinedCurves = new List<Curve> { x },
                                PanelingLayers = new List<IParsedLayer> { wL.ParsedLayer }
                            }));

                            var blockedAreaCreationResult = this._blockedAreaCreator.CreateBlockedAreasForSeparateCurves(frameAnalyzerConfig,
                                                                                                          combinedLayer,
                                                                                                          curvesAndLayers,
                                                                                                          parsedHostFrame,
                                                                                                          exOpenBottomConfBlockConf.BlockedAreaOffset);

                            if (!blockedAreaCreationResult.Item2.IsNullOrEmptyIList() && blockedAreaCreationResult.Item2.Count > 1)
                            {
                                wL.BlockedAreasLoops.AddRange(blockedAreaCreationResult.Item1);
                                componentsOperations.AddRange(blockedAreaCreationResult.Item2);
                            }
                        }
                    }

                    // Merged case: one blocked area for the whole closed opening instead of four
                    // separate ones.
                    if (createBlocked && mergeCloseLoop)
                    {
                        // The merged loop uses the largest of the four side offsets. Example:
                        // offsets 5, 10, 5 and 8 give 10 around the whole opening.
                        var offsetValue = new List<double>{
                                                              exOpenLeftConfBlockConf.BlockedAreaOffset,
                                                              exOpenBottomConfBlockConf.BlockedAreaOffset,
                                                              exOpenRightConfBlockConf.BlockedAreaOffset,
                                                              exOpenTopConfBlockConf.BlockedAreaOffset
                                                          }.Max();

                        // Fallback: the profile's own curves in their stored order, used when the
                        // reordering below is not possible.
                        var profileCurves = profile.AllCurves.Select(x => x).ToList();
                        // Joins connected parallel curves; an empty result keeps the fallback
                        // curves.
                        List<Curve> connected = CurveArrayUtils.ConnectecConnectedParallelCurves(profile.AllCurves);

                        if (!connected.IsNullOrEmptyIList())
                        {
                            // Orients the joined loop clockwise, starting from its lowest-left
                            // point in the frame's left-to-right and bottom-to-top vectors, using
                            // the document's short-curve tolerance.
                            List<Curve> CW = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(this._docH.Doc, connected, parsedHostFrame.FrameVectors.LeftToRight, parsedHostFrame.FrameVectors.BottomToTop, _docH.Doc.Application.ShortCurveTolerance, false);
                            // The oriented curves are used only when none were lost; a different
                            // count keeps the unoriented curves.
                            if (CW.Count == connected.Count)
                            {
                                profileCurves = CW;
                            }
                        }

                        var curvesAndLayers = new List<CurveAndLayers>();
                        curvesAndLayers.AddRange(profileCurves.Select(x => new CurveAndLayers()
                        {
                            TrimCurve = x,
                            Layers = new List<HostLayer> { wL },
                            CombinedCurves = new List<Curve> { x },
                            PanelingLayers = new List<IParsedLayer> { wL.ParsedLayer }
                        }));
                        // Starts as an empty pair, so the check below fails cleanly if a creator
                        // returns nothing.
                        var blockedAreaCreationResult = new ValueTuple<List<List<Curve>>, List<ComponentOperation>>(new List<List<Curve>>(),new List<ComponentOperation>()) ;

                        // A loop made only of arcs that share one centre counts as a round hole
                        // and gets a drill-hole blocked area built from the first curve alone; any
                        // other loop is handled as an inner loop.
                        if (profileCurves.All(x => x is Arc) && profileCurves.All(x => (x as Arc).Center.ArePointsEqual((profileCurves[0] as Arc).Center)))
                        {
                            blockedAreaCreationResult = this._blockedAreaCreator.CreateBlockedAreaForDrillHole(frameAnalyzerConfig,
                                                                                                           combinedLayer,
                                                                                                           curvesAndLayers[0],
                                                                                                           parsedHostFrame,
                                                                                                           offsetValue);
                        }
                        else
                        {
                            blockedAreaCreationResult = this._blockedAreaCreator.CreateBlockedAreaForInnerLoop(frameAnalyzerConfig,
                                                                                                           combinedLayer,
                                                                                                           curvesAndLayers,
                                                                                                           parsedHostFrame,
                                                                                                           offsetValue);
                        }

                        // The same two-operation minimum applies to the merged blocked area.
                        if (!blockedAreaCreationResult.Item2.IsNullOrEmptyIList() && blockedAreaCreationResult.Item2.Count > 1)
                        {
                            wL.BlockedAreasLoops.AddRange(blockedAreaCreationResult.Item1);
                            componentsOperations.AddRange(blockedAreaCreationResult.Item2);
                        }
                    }

                    // Profiles that produced no cuts are left out of the ordering entirely.
                    if (!listOfOps.IsNullOrEmptyIList())
                    {
                        //Сортировка резов по Lx (между собой), перемещение множества резов наверх
                        var lx = listOfOps.Where(x => x.OperationType != ComponentOperationType.PSF
                                                   && x.OperationType != ComponentOperationType.PSG
                                                   && x.OperationType != ComponentOperationType.PSGRef
                                                   && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                        // Two profiles with exactly the same smallest lx share one key; the later
                        // profile's operations follow the earlier one's.
                        if (toSort.ContainsKey(lx))
                        {
                            toSort[lx].AddRange(listOfOps);
                        }
                        else
                        {
                            toSort.Add(lx, listOfOps);
                        }
                    }
                }
            }

            if (toSort != null && toSort.Count > 0)
            {
                // Dictionary enumeration order is not a sorting guarantee, so the groups are
                // sorted by key and rebuilt before output. Example: keys 1200 and 300 are emitted
                // 300 first.
                toSort = toSort.OrderBy(x => x.Key).ToDictionary(k => k.Key, v => v.Value);
                foreach (var o in toSort)
                {
                    wL.Operations.AddRange(o.Value);
                }
            }

            // Opening blocked areas come after every opening cut group.
            if (!componentsOperations.IsNullOrEmptyIList())
            {
                wL.Operations.AddRange(componentsOperations);
            }
        }

        /// <summary>
        /// Turns a chain of curves into machine moves: a PP operation for each new vertex and an
        /// arc operation for each arc. The depth values for each move come from the layer's
        /// thickness and side. Any exception clears the list, so the caller sees an empty result
        /// and adds nothing for that side.
        /// </summary>
        private List<ComponentOperation> TrimByCurves(FrameAnalyzerConfiguration frameAnalyzerConfig,
            BoundingPlanes bp, Plane layerPlane, HostLayer wL,
            List<Curve> curves, int controlCode, TrimmingOperationType commandCode, double startOffset, double endOffset, double tiltAngle, bool join = false)
        {
            var cut = new List<ComponentOperation>();
            try
            {
                // The layer thickness sets how far each move goes; it is passed to every operation
                // as the signed values block * operLen and oper * operLen.
                var operLen = wL.ParsedLayer.GetThickness();
                // block is 1 only for a flipped interior layer, otherwise -1. oper is -1 for
                // exterior and 1 for interior, then negated when the layer is flipped. Example: an
                // unflipped exterior layer of thickness t gives -t and -t, and a flipped interior
                // layer gives t and -t.
                var block = wL.ParsedLayer.ExportFlipped && !wL.IsExteriorFromCore ? 1 : -1;
                var oper = wL.IsExteriorFromCore ? -1 : 1;

                if (wL.ParsedLayer.ExportFlipped) oper *= -1;

                if (join)
                {
                    // Only with join set: connected parallel curves are merged, and an empty
                    // result keeps the input curves.
                    List<Curve> connected = CurveArrayUtils.ConnectecConnectedParallelCurves(curves);
                    if (!connected.IsNullOrEmptyIList())
                    {
                        curves = connected;
                    }
                }

                var hs = curves.IsRoundHole();
                var isClosed = curves.CheckIfLoopIsClosed();

                // Open chains are extended at both ends by the cut offsets; closed loops are not,
                // because the final move below returns to the first point.
                if (!isClosed)
                {
                    // The list is copied first, so replacing the first and last curves does not
                    // change the caller's list.
                    curves = new List<Curve>(curves);
                    // The first curve takes startOffset at its start end and the last curve takes
                    // endOffset at its far end, as the argument positions show.
                    curves[0] = curves[0].LenthenCurve(startOffset, 0);
                    curves[curves.Count - 1] = curves[curves.Count - 1].LenthenCurve(0, endOffset);
                }

                // Points already emitted; they keep shared vertices from being emitted twice and
                // give the arc its far end and the loop its closing point.
                var insertedPoints = new List<XYZ>();

                // The tilt angle is converted from API units into decimal degrees for the
                // operations.
                var tilt = tiltAngle.ConvertToDecimalDegreesFromApiWithRounding(_docH.Doc);

                foreach (var curve in curves)
                {
                    // A curve's start point is emitted only if no earlier move used it. Example:
                    // lines A→B and B→C give A, B, C, three PP moves instead of four.
                    if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(CurveUtils.GetEndPoint(curve, 0))))
                    {
                        cut.Add(_operationsAnalyzer.CalculatePPOperationForPoint(_docH.Doc, 
                                                                              bp,
                                                                              CurveUtils.GetEndPoint(curve, 0), 
                                                                              layerPlane,
                                                                              block * operLen, 
                                                                              oper * operLen,
                                                                              controlCode, 
                                                                              tilt));
                        insertedPoints.Add(CurveUtils.GetEndPoint(curve, 0));
                    }

                    // An arc becomes one arc operation ending at the first point on the curve that
                    // differs from the last emitted point, so the arc is taken from the end just
                    // reached.
                    if (curve is Arc arc)
                    {
                        // The chosen far point is recorded so the next curve does not emit it
                        // again.
                        var endPoint = curve.GetCurvePoints().Find(x => !x.IsTwoPointsEqualByDoubleComparison(insertedPoints.Last()));
                        cut.Add(_operationsAnalyzer.CreateArcOperation(_docH.Doc,
                                                                    bp,
                                                                    curve,
                                                                    endPoint,
                                                                    block * operLen,
                                                                    oper * operLen,
                                                                    controlCode,
                                                                    tilt,
                                                                    WUPArcType.Invalid));
                        insertedPoints.Add(endPoint);
                    }
                    else
                    {
                        // For lines and other non-arc curves, the end point is emitted only if it
                        // is new.
                        if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(CurveUtils.GetEndPoint(curve, 1))))
                        {
                            cut.Add(_operationsAnalyzer.CalculatePPOperationForPoint(_docH.Doc, 
                                                                                  bp,
                                                                                  CurveUtils.GetEndPoint(curve, 1), 
                                                                                  layerPlane,
                                                                                  block * operLen, 
                                                                                  oper * operLen,
                                                                                  controlCode, 
                                                                                  tilt));
                            insertedPoints.Add(CurveUtils.GetEndPoint(curve, 1));
                        }
                    }
                }

                // A closed loop ends with a move back to its first point. Example: a rectangle
                // A-B-C-D gives A, B, C, D and then A again, five PP moves.
                if (isClosed)
                {
                    cut.Add(_operationsAnalyzer.CalculatePPOperationForPoint(_docH.Doc, 
                                                                          bp,
                                                                          insertedPoints[0], 
                                                                          layerPlane,
                                                                          block * operLen, 
                                                                          oper * operLen,
                                                                          controlCode, 
                                                                          tilt));
                }
            }
            catch
            {
                // Any failure throws away partly built moves, so half a contour is never returned.
                cut.Clear();
            }
            return cut;
        }



        /// <summary>
        /// Соединяет срезы слоев при реза фреймов за 1 подход.
        /// </summary>
        public void ConnectSidingTrimingTopBottomOperations(List<Wup> analyzedFrames, double spacingBetweenFrames)
        {
            try
            {
                // Siding positions are read from the first frame's layer list only.
                var sidingLayersIndexes = GetSidingLayersIndxes(analyzedFrames);
                if (sidingLayersIndexes.IsNullOrEmptyIList())
                {
                    return;
                }

                // One frame, or frames whose layers differ at those positions, cannot be chained,
                // so each frame emits its own stored cuts.
                if (analyzedFrames.Count == 1 || !AllFramesHaveSameSidings(analyzedFrames, sidingLayersIndexes))
                {
                    AddTrimFromSidingLayerOperations(analyzedFrames);
                    return;
                }

                // The joined collection starts from the first frame's stored cuts, held in new
                // lists.
                var joinedTrimming = InitializeJoinedTrimmingCollection(analyzedFrames, sidingLayersIndexes);
                if (joinedTrimming == null || joinedTrimming.Count == 0)
                {
                    AddTrimFromSidingLayerOperations(analyzedFrames);
                    return;
                }

                var spacingBetweenFramesMm = spacingBetweenFrames
                                            .ConvertToMillimetersFromApiWithRounding(_docH.Doc);

                // Running lx offset in millimetres where the next frame starts, beginning after
                // the first frame's length.
                var offsetLength = analyzedFrames[0].lx
                                .ConvertToMillimetersFromApiWithRounding(_docH.Doc);

                for (var i = 1; i < analyzedFrames.Count; i++)
                {
                    foreach (var index in sidingLayersIndexes)
                    {
                        var joinedSidingLayerTrimmingInfo = joinedTrimming[index];
                        var currentFrameSidingLayer = analyzedFrames[i].FrameLayers[index];

                        // Moves the stored cuts of this frame along lx to its place behind the
                        // earlier frames. This changes the stored operations themselves, not only
                        // their lists.
                        OffsetTrimmingOperations(currentFrameSidingLayer, offsetLength);

                        // If the chain already has bottom cuts, this frame's bottom cuts are
                        // appended through JoinWithNext, which adds the frame spacing.
                        if (!joinedSidingLayerTrimmingInfo.Bottom?.Operations.IsNullOrEmptyIList() == true)
                        {
                            if (!currentFrameSidingLayer.SidingsTrimOperations.Bottom?.Operations.IsNullOrEmptyIList() == true)
                            {
                                joinedSidingLayerTrimmingInfo.Bottom.Operations = JoinWithNext(
                                    joinedSidingLayerTrimmingInfo.Bottom.Operations,
                                    currentFrameSidingLayer.SidingsTrimOperations.Bottom.Operations,
                                    spacingBetweenFramesMm);
                            }
                        }
                        else if (!currentFrameSidingLayer.SidingsTrimOperations.Bottom?.Operations.IsNullOrEmptyIList() == true)
                        {
                            var nextBottomOperations = currentFrameSidingLayer.SidingsTrimOperations.Bottom.Operations.Select(x => x).ToList();
                            OffsetTrimmingOperations(nextBottomOperations, spacingBetweenFramesMm);
                            joinedSidingLayerTrimmingInfo.Bottom = new TrimOperationsWithConfig(
                                currentFrameSidingLayer.SidingsTrimOperations.Bottom.Config,
                                nextBottomOperations);
                        }

                        // Top cuts follow the same rules as the bottom.
                        if (!joinedSidingLayerTrimmingInfo.Top?.Operations.IsNullOrEmptyIList() == true)
                        {
                            if (!currentFrameSidingLayer.SidingsTrimOperations.Top?.Operations.IsNullOrEmptyIList() == true)
                            {
                                joinedSidingLayerTrimmingInfo.Top.Operations = JoinWithNext(
                                    joinedSidingLayerTrimmingInfo.Top.Operations,
                                    currentFrameSidingLayer.SidingsTrimOperations.Top.Operations,
                                    spacingBetweenFramesMm);
                            }
                        }
                        else if (!currentFrameSidingLayer.SidingsTrimOperations.Top?.Operations.IsNullOrEmptyIList() == true)
                        {
                            var nextTopOperations = currentFrameSidingLayer.SidingsTrimOperations.Top.Operations.Select(x => x).ToList();
                            OffsetTrimmingOperations(nextTopOperations, spacingBetweenFramesMm);
                            joinedSidingLayerTrimmingInfo.Top = new TrimOperationsWithConfig(
                                currentFrameSidingLayer.SidingsTrimOperations.Top.Config,
                                nextTopOperations);
                        }

                        joinedTrimming[index] = joinedSidingLayerTrimmingInfo;
                    }
                    // Worked example: first frame lx 2400 mm, spacing 50 mm. The second frame is
                    // shifted 2400 + 50 = 2450. With a second-frame lx of 3000, offsetLength
                    // becomes 5450, and the third frame is shifted to 5500.
                    offsetLength += analyzedFrames[i].lx.ConvertToMillimetersFromApiWithRounding(_docH.Doc) + spacingBetweenFramesMm;
                }

                var controlCode = 2;
                // Only the first frame receives the chained cuts: one start-reference group per
                // stored side per layer index. The other frames get nothing from this loop.
                foreach (var pair in joinedTrimming)
                {
                    foreach (var trimOperation in pair.Value.TrimmingOperations)
                    {
                        analyzedFrames[0].FrameLayers[pair.Key].Operations.Add(
                                _operationsAnalyzer.CreateStartOperationRef(trimOperation.Config.CommandCode, controlCode)
                            );
                        analyzedFrames[0].FrameLayers[pair.Key].Operations.AddRange(trimOperation.Operations);
                    }
                }
            }
            catch (Exception exception)
            {

            }
        }

        /// <summary>
        /// Appends the next frame's cuts to the chain and returns the same main list. When frames
        /// touch (zero spacing) and the seam point matches in lx, ly and lz, one copy of that point
        /// is removed before appending. Both lists must be non-empty, because operations[0] and
        /// mainOperations.Last() are read.
        /// </summary>
        private List<ComponentOperation> JoinWithNext(List<ComponentOperation> mainOperations, List<ComponentOperation> operations, double offsetSpacingMM)
        {
            if (_operationsAnalyzer.AreLxLyLzEqual(operations[0], mainOperations.Last())
                && offsetSpacingMM.IsDoubleEqual(0d))
            {
                // When an arc-related PP sits at the seam, the arc-related one is kept. If the
                // chain's last point is one, the next list's first point is removed; otherwise the
                // chain's last point is removed. With plain points, the next list's first point is
                // removed.
                if (operations[0].IsArcPPOperation() || mainOperations.Last().IsArcPPOperation())
                {
                    if (mainOperations.Last().IsArcPPOperation())
                    {
                        operations.RemoveAt(0);
                    }
                    else
                    {
                        mainOperations.RemoveAt(mainOperations.Count - 1);
                    }
                }
                else
                {
                    operations.RemoveAt(0);
                }
            }
            // The spacing shift comes after the seam test, so the test compares positions that
            // have only been shifted by the frame offset.
            OffsetTrimmingOperations(operations, offsetSpacingMM);
            mainOperations.AddRange(operations);
            return mainOperations;
        }
        /// <summary>
        /// Shifts every stored cut group of a layer, whichever sides it holds.
        /// </summary>
        private void OffsetTrimmingOperations(HostLayer sidingLayer, double offsetLengthMm)
        {
            foreach (var trimmingOperations in sidingLayer.SidingsTrimOperations.TrimmingOperations)
            {
                OffsetTrimmingOperations(trimmingOperations.Operations, offsetLengthMm);
            }
        }
        private void OffsetTrimmingOperations(List<ComponentOperation> operations, double offsetLengthMm)
        {
            foreach (var operation in operations)
            {
                OffsetLx(operation, offsetLengthMm);
            }
        }
        /// <summary>
        /// Moves one operation along the frame axis; lx and lx1 are shifted together so that both
        /// points of a two-point operation stay consistent.
        /// </summary>
        private void OffsetLx(ComponentOperation co, double offsetLengthMm)
        {
            co.lx += offsetLengthMm;
            co.lx1 += offsetLengthMm;
        }

        /// <summary>
        /// Copies the first frame's stored top and bottom groups into new lists per siding index,
        /// keeping their configs; absent sides stay unset. An exception returns the entries built
        /// so far, and the caller falls back when the dictionary is empty.
        /// </summary>
        private Dictionary<int, SidingTrimingOperations> InitializeJoinedTrimmingCollection(List<Wup> analyzedFrames, List<int> sidingLayersIndexes)
        {
            var joinedTrimming = new Dictionary<int, SidingTrimingOperations>();
            try
            {
                foreach (var index in sidingLayersIndexes)
                {
                    var t = new SidingTrimingOperations();
                    if (analyzedFrames[0].FrameLayers[index].SidingsTrimOperations.Bottom != null)
                    {
                        t.Bottom = new TrimOperationsWithConfig(
                            analyzedFrames[0].FrameLayers[index].SidingsTrimOperations.Bottom.Config,
                            analyzedFrames[0].FrameLayers[index].SidingsTrimOperations.Bottom.Operations.Select(x => x).ToList());
                    }
                    if (analyzedFrames[0].FrameLayers[index].SidingsTrimOperations.Top != null)
                    {
                        t.Top = new TrimOperationsWithConfig(
                            analyzedFrames[0].FrameLayers[index].SidingsTrimOperations.Top.Config,
                            analyzedFrames[0].FrameLayers[index].SidingsTrimOperations.Top.Operations.Select(x => x).ToList());
                    }
                    joinedTrimming.Add(index, t);
                }
            }
            catch (Exception exception)
            {

            }
            return joinedTrimming;
        }

        /// <summary>
        /// Returns the positions of the first frame's siding layers in layer order, using IndexOf
        /// on the same list.
        /// </summary>
        private List<int> GetSidingLayersIndxes(List<Wup> analyzedFrames)
        {
            var sidingLayersIndexes = new List<int>();
            analyzedFrames[0].FrameLayers
                .FindAll(x => x.IsSidingLayer())
                .ForEach(siding => { sidingLayersIndexes.Add(analyzedFrames[0].FrameLayers.IndexOf(siding)); });

            return sidingLayersIndexes;
        }

        /// <summary>
        /// Fallback emission: for every frame and every siding layer, each stored cut group gets a
        /// start-reference operation with control code 2 followed by its cuts. An exception stops
        /// the loop, keeping whatever was already added.
        /// </summary>
        private void AddTrimFromSidingLayerOperations(List<Wup> analyzedFrames)
        {
            try
            {
                var controlCode = 2;
                foreach (var frame in analyzedFrames)
                {
                    var sidings = frame.FrameLayers.FindAll(x => x.IsSidingLayer());
                    if (sidings.IsNullOrEmptyIList())
                    {
                        continue;
                    }

                    foreach (var siding in sidings)
                    {
                        // Layers with no stored groups add nothing here, because their
                        // TrimmingOperations enumeration yields no entries.
                        foreach (var trimOperations in siding.SidingsTrimOperations.TrimmingOperations)
                        { 
                            siding.Operations.Add(_operationsAnalyzer.CreateStartOperationRef(trimOperations.Config.CommandCode, controlCode));
                            siding.Operations.AddRange(trimOperations.Operations);
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Проверяет, что во всех фреймах слои с указанными индексами являются сайдингами.
        /// </summary>
        /// <returns>Возвращает true, если во всех фреймах по этим индексам находятся сайдинги.</returns>
        private bool AllFramesHaveSameSidings(List<Wup> analyzedFrames, List<int> sidingLayersIndexes)
        {
            // The first frame is checked as well; there it always passes, since the indexes came
            // from its own siding layers.
            foreach (var frame in analyzedFrames)
            {
                // The bounds check comes first, so a frame with fewer layers returns false instead
                // of throwing.
                if (!sidingLayersIndexes.All(i => i < frame.FrameLayers.Count && frame.FrameLayers[i].IsSidingLayer()))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
