/*
 * Turns the Revit elements of one frame layer into parsed beams that carry their machining cuts,
 * markings and corner points. Provide picks the element list and sends it through AnalyzeMembers,
 * which parses each element with a parser from the beam parser provider. AnalyzeMembers then
 * gathers cuts made by attached connector details and strips the faces those details account for.
 * It collects plane cuts from the faces left over and passes each beam to the chained cuts parser
 * and the factory, then adds pad and plate-to-stud nailing. Provide then adds position markings,
 * hosted structural detail members and boundary points. The start-plane action and the parser
 * provider can be swapped through the fluent setters, and every later parse reads whichever is
 * current.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer.CutParsers;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.DataService;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer
{
    public class BeamsOperationsAnalyzer : IBeamsOperationsAnalyzer
    {
        private DocumentContainer _docH;
        private FrameAnalyzerConfiguration _frameAnalyzerConfig;
        protected IBeamParserProvider _parsedBeamProviderProvider;
        protected ICutsPrecollector _initialCutsCollector;
        private IMarkingInfoCollector _markingCollector;
        /// <summary>
        /// Two collectors share one interface: the first is for beam ends, the second for the whole
        /// beam. Both run on every parsed beam in that order, and either may be null because they
        /// are called with the null-conditional operator.
        /// </summary>
        private ICutsByDetailOnBeamCollector _cutsByDetailOnBeamEndsCollector;
        private ICutsByDetailOnBeamCollector _cutsByDetailOnBeamCollector;
        private IConnectedParsedBeamsCollector _beamConnectedElementsCollector;
        /// <summary>
        /// Used only for plates listed in the layer's top-most plates, and may be null; its
        /// markings are appended after the filtered regular markings.
        /// </summary>
        private IMarkingInfoCollector _topPlatesExternalIntersectionsMarkingsProvider;
        private IParsedElementBoundaryPointsCalculatorByFrame _boundaryPointsCalculator;
        private IChainedCutsParser _cutsParser;
        private IParsedBeamCutsFactory _parsedBeamFactory;
        /// <summary>
        /// Applied to a beam's bounding planes right after parsing, before any collector reads
        /// them, and again to both plane sets rebuilt after a dovetail element is removed.
        /// </summary>
        protected Action<BoundingPlanes> _setStartPlaneFunc;
        private ICuttingDetailFacesParser _cuttingDetailFacesParser;
        /// <summary>
        /// Built once in the constructor from the document container and never replaced, unlike the
        /// provider and the start-plane action.
        /// </summary>
        private readonly PlateToStudNailer _plateToStudNailer;

        public BeamsOperationsAnalyzer(
            DocumentContainer docH,
            FrameAnalyzerConfiguration frameAnalyzerConfig,
            IBeamParserProvider parsedBeamProviderProvider,
            ICutsPrecollector initialCutsCollector,
            IMarkingInfoCollector markingCollector,
            ICutsByDetailOnBeamCollector cutsByDetailOnBeamEndsCollector,
            ICutsByDetailOnBeamCollector cutsByDetailOnBeamCollector,
            IConnectedParsedBeamsCollector beamConnectedElementsCollector,
            IMarkingInfoCollector topPlatesExternalIntersectionsMarkingsProvider,
            IParsedElementBoundaryPointsCalculatorByFrame boundaryPointsCalculator,
            IChainedCutsParser cutsParser,
            IParsedBeamCutsFactory parsedBeamFactory,
            Action<BoundingPlanes> setStartPlaneFunc,
            ICuttingDetailFacesParser cuttingDetailFacesParser)
        {
            _docH = docH;
            _frameAnalyzerConfig = frameAnalyzerConfig;
            _parsedBeamProviderProvider = parsedBeamProviderProvider;
            _initialCutsCollector = initialCutsCollector;
            _markingCollector = markingCollector;
            _cutsByDetailOnBeamEndsCollector = cutsByDetailOnBeamEndsCollector;
            _cutsByDetailOnBeamCollector = cutsByDetailOnBeamCollector;
            _beamConnectedElementsCollector = beamConnectedElementsCollector;
            _topPlatesExternalIntersectionsMarkingsProvider = topPlatesExternalIntersectionsMarkingsProvider;
            _boundaryPointsCalculator = boundaryPointsCalculator;
            _cutsParser = cutsParser;
            _parsedBeamFactory = parsedBeamFactory;
            _setStartPlaneFunc = setStartPlaneFunc;
            _cuttingDetailFacesParser = cuttingDetailFacesParser;
            _plateToStudNailer = new PlateToStudNailer(_docH);
        }

        /// <summary>
        /// Replaces the action used on newly parsed bounding planes for all later AnalyzeMembers
        /// and RecalculateBoundingPlanes calls, and returns this so calls can be chained.
        /// </summary>
        public IBeamsOperationsAnalyzer SetStartPlaneFunc(Action<BoundingPlanes> setStartPlaneFunc)
        {
            _setStartPlaneFunc = setStartPlaneFunc;
            return this;
        }

        /// <summary>
        /// Replaces the provider that picks a parser per element; it affects every later parse,
        /// including the reparse done after a dovetail element is deleted.
        /// </summary>
        public IBeamsOperationsAnalyzer SetBeamParserProvider(IBeamParserProvider beamParserProvider)
        {
            _parsedBeamProviderProvider = beamParserProvider;
            return this;
        }

        public IEnumerable<IParsedBeamWithCuts> Provide(BeamsLayerAnalyzerArgs item)
        {
            // Nailing-free zone elements take a short path: they are parsed without cut analysis,
            // markings, structural details or boundary points.
            if (item.NailingFreeZoneElements)
            {
                return AnalyzeNailingFreeZoneElemenets(item.ParsedFrame, item.Layer, item.Layer.LayerNailingFreeZoneElements);
            }

            // When the layer has no regular elements, its excluded beams are analyzed instead; if
            // both lists are empty the method returns an empty list, never null.
            var elements = item.Layer.LayerElements;
            if (CollectionUtils.IsNullOrEmptyIList(elements))
            {
                elements = item.Layer.ExcludedLayerBeams;
            }

            if (!CollectionUtils.IsNullOrEmptyIList(elements))
            {
                var parsedMembers = AnalyzeMembers(
                    item.ParsedFrame,
                    item.Layer,
                    elements, "AnalyzingFrameBeamMembers");

                if (!CollectionUtils.IsNullOrEmptyIList(parsedMembers))
                {
                    // Markings are gathered before structural detail members are appended, so
                    // details never receive position markings of their own.
                    CollectConnectedBeamsPositionInfo(item.ParsedFrame, item.Layer, _frameAnalyzerConfig, parsedMembers);

                    if (_frameAnalyzerConfig.ExportConfig.DetailsExportSetup.ExportWoodenDetails)
                    {
                        if (!CollectionUtils.IsNullOrEmptyIList(item.Layer.LayerStrucutralConnectionElements))
                        {
                            if (_frameAnalyzerConfig.FrameDetailsFiltering != null)
                            {
                                // This mutates the layer's own list, so connection elements
                                // rejected by the details filter stay removed for anything that
                                // reads the layer later.
                                item.Layer.LayerStrucutralConnectionElements.RemoveAll(x =>
                                    !_frameAnalyzerConfig.FrameDetailsFiltering.Belongs(x));
                            }

                            if (!CollectionUtils.IsNullOrEmptyIList(item.Layer.LayerStrucutralConnectionElements))
                            {
                                var parsedStructuralConnectionMembers = AnalyzeMembers(
                                    item.ParsedFrame,
                                    item.Layer,
                                    item.Layer.LayerStrucutralConnectionElements, "AnalyzingFrameDetailMembers");

                                if (!CollectionUtils.IsNullOrEmptyIList(parsedStructuralConnectionMembers))
                                {
                                    parsedStructuralConnectionMembers.ForEach(x => { x.ParsedBeam.IsDetail = true; });
                                    // Hosts are linked before the details join parsedMembers, so
                                    // the host search only looks at ordinary beams and a detail
                                    // can never be given as a host of another detail.
                                    CollectStructuralDetailsForBeams(parsedMembers, parsedStructuralConnectionMembers);
                                    parsedMembers.AddRange(parsedStructuralConnectionMembers);
                                }
                            }
                        }
                    }


                    // Corner points are computed for every returned member, details included,
                    // after all cuts and markings are in place.
                    parsedMembers.ForEach(pb => { CalculateBoundaryPoints(pb.ParsedBeam, item.ParsedFrame); });

                    return parsedMembers;
                }
            }

            return new List<IParsedBeamWithCuts>();
        }

        /// <summary>
        /// Parses each element with the current provider and wraps it with an empty cut list; there
        /// is no progress message, no start-plane action and no nailing, and elements whose parse
        /// returns null are skipped.
        /// </summary>
        public virtual List<IParsedBeamWithCuts> AnalyzeNailingFreeZoneElemenets(IParsedHost parsedFrame,
            FrameLayerM layer,
            List<Element>? members)
        {
            var parsedMembers = new List<IParsedBeamWithCuts>();
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(members))
                {
                    foreach (var memberId in members)
                    {
                        var pb = _parsedBeamProviderProvider.Provide(new BeamParserProviderArgs(parsedFrame, memberId))
                            .Parse(memberId, parsedFrame.Frame.GetFrameVectors().AppliedTransform);
                        if (pb != null)
                        {
                            // A null layer or parent frame passes null frame vectors to the beam.
                            pb.FrameVectors(layer?.ParentFrame?.GetFrameVectors());
                            parsedMembers.Add(_parsedBeamFactory.Create(pb, new List<ICut>()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }

            return parsedMembers;
        }

        /// <summary>
        /// Callers in this class only pass non-empty lists. Each element is parsed and its cuts are
        /// built in several steps: cuts from attached details come first and claim their faces,
        /// then plane cuts come from the remaining faces, and then the chained cuts parser runs.
        /// After that loop, pad nailing and plate-to-stud nailing are added across the whole
        /// result.
        /// </summary>
        public virtual List<IParsedBeamWithCuts> AnalyzeMembers(IParsedHost parsedFrame,
            FrameLayerM layer,
            List<Element>? members, string progressMlCode)
        {
            var parsedMembers = new List<IParsedBeamWithCuts>();
            int counter = 0;
            foreach (var memberId in members)
            {
                // The message gets a running counter, the total count and the element id, so for
                // the third of ten elements it is formatted with 3, 10 and that id.
                ProgressUtilities.SetComment(
                    ProgressMessagesService.GetFormatMessageMessage(progressMlCode,
                        new List<object>() { ++counter, members.Count, memberId.Id.IntOrLong() }), false);
                var parsedBeam =
                    _parsedBeamProviderProvider.Provide(new BeamParserProviderArgs(parsedFrame, memberId))
                        .Parse(
                            memberId, parsedFrame.Frame.GetFrameVectors().AppliedTransform);
                if (parsedBeam != null)
                {
                    // This switch is read from the frame's own analyzer configuration, not from
                    // the configuration injected into this class.
                    if (parsedFrame.Frame.FrameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportByNominalSize ==
                        true)
                    {
                        SetDistanceCalculationByNominalSizeIfNeeded(parsedBeam);
                    }

                    // The start-plane action must run before the detail collectors, because they
                    // and the face analysis below read parsedBeam.BP.
                    _setStartPlaneFunc(parsedBeam.BP);

                    // The list is reset so that any cut in InitialCutouts after the two collectors
                    // comes only from detail search on this beam.
                    parsedBeam.InitialCutouts = new List<CutInfo>();

                    var performSearchContinue = _frameAnalyzerConfig.ExportConfig.DetailsExportSetup.ExportWoodenDetails;

                    _cutsByDetailOnBeamEndsCollector?
                        .SearchForStructuralConnectorsOnBeam(parsedBeam, performSearchContinue);
                    _cutsByDetailOnBeamCollector?
                        .SearchForStructuralConnectorsOnBeam(parsedBeam, performSearchContinue);

                    // A shallow copy, so faces can be removed for cut collection without changing
                    // parsedBeam.Faces itself.
                    var facesForCuts = parsedBeam.Faces.Select(x => x).ToList();
                    List<FaceInfo> facesInCutsByDetails = new List<FaceInfo>();

                    if (!CollectionUtils.IsNullOrEmptyIList(parsedBeam.InitialCutouts))
                    {
                        if (parsedBeam.InitialCutouts.Any(x => x.Type == CutType.Tenon))
                        {
                            // When any detail cut is a tenon, the left and right bounding planes
                            // are corrected before detail faces are analyzed against them.
                            parsedBeam.BP = TenonByMortiseDetailCutParser.CorrectLeftRightBoundingPlanes(parsedBeam);
                        }

                        foreach (var cut in parsedBeam.InitialCutouts)
                        {
                            if (cut.CuttingElement is FamilyInstance fi)
                            {
                                var hostDetailElementForCut = fi as Element;
                                if (CutsByDetailsHelperUtils.IsNestedInsideHosted(memberId, cut.CuttingElement))
                                {
                                    // A detail nested inside a hosted family is analyzed through
                                    // its parent component rather than the nested instance.
                                    hostDetailElementForCut = fi.SuperComponent;
                                }

                                var facesForCut = _cuttingDetailFacesParser.AnalyzeDetailForFaces(parsedBeam,
                                    hostDetailElementForCut, parsedFrame.Frame.GetFrameVectors().AppliedTransform);
                                // If no faces were found and the cutting element is a
                                // subcomponent, its super component is tried once more, unless
                                // that element has the same id as the beam itself.
                                if (CollectionUtils.IsNullOrEmptyIList(facesForCut) && cut.CuttingElement.IsSubcomponent())
                                {
                                    hostDetailElementForCut = (cut.CuttingElement as FamilyInstance)
                                        ?.GetSuperComponentFromElement();
                                    if (hostDetailElementForCut != null &&
                                        hostDetailElementForCut.Id.IntOrLong() != parsedBeam.E.Id.IntOrLong())
                                    {
                                        facesForCut = _cuttingDetailFacesParser.AnalyzeDetailForFaces(parsedBeam,
                                            hostDetailElementForCut, parsedFrame.Frame.GetFrameVectors().AppliedTransform);
                                    }
                                }

                                if (!CollectionUtils.IsNullOrEmptyIList(facesForCut))
                                {
                                    // Faces found for a detail are stored on its cut and pooled,
                                    // so they can be kept out of plane cut collection.
                                    cut.CutFaces = facesForCut;
                                    facesInCutsByDetails.AddRange(facesForCut);
                                }
                            }
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(facesInCutsByDetails))
                        {
                            // A pooled face is released back to plane cut collection when it gives
                            // a clean plane cut against the beam's faces and no bounding plane has
                            // its normal. A detail face that lies along a bounding plane normal
                            // stays reserved for the detail.
                            facesInCutsByDetails.RemoveAll(x =>
                                CutInfo.CheckIfFacePlaneCutIsClean(x, facesForCuts) &&
                                parsedBeam.BP.FindPlaneByNormal(x.N) == null);

                            // Faces still reserved by details are removed from the candidate faces
                            // by GUID, not by reference.
                            facesForCuts.RemoveAll(x => facesInCutsByDetails.Any(fi => fi.GUID == x.GUID));
                        }
                    }

                    if (parsedBeam.InitialCutouts == null)
                    {
                        parsedBeam.InitialCutouts = new List<CutInfo>();
                    }
                    else
                    {
                        // Detail cuts are filtered by saw type and nailing-line rules before the
                        // plane cuts are added, so plane cuts are never affected by that filter.
                        parsedBeam.InitialCutouts = FilterCutsByDetailsBySaw(parsedBeam.InitialCutouts);
                    }

                    var planeCuts = _initialCutsCollector.CollectPossibleCuts(parsedBeam, facesForCuts);

                    // A plane cut is dropped only when every one of its faces belongs to a detail;
                    // one non-detail face keeps it. A cut with no faces at all is also dropped,
                    // since All on an empty list is true.
                    planeCuts.RemoveAll(ic =>
                        ic.AllFaces.All(fi => facesInCutsByDetails.Any(fic => fic.GUID == fi.GUID)));

                    parsedBeam.InitialCutouts.AddRange(planeCuts);

                    parsedBeam.FrameVectors(layer?.ParentFrame?.GetFrameVectors());
                    // Every initial cut gets a back reference to this beam before the dovetail
                    // check and the chained cuts parser read them.
                    parsedBeam.InitialCutouts?.ForEach(x => x.HostSolidData = parsedBeam);

                    if (parsedBeam.InitialCutouts.Any(x => x.Type == CutType.Dovetail))
                    {
                        // Only the first dovetail cut in the list is used to rebuild the bounding
                        // planes.
                        RecalculateBoundingPlanes(parsedFrame, parsedBeam,
                            parsedBeam.InitialCutouts.Find(x => x.Type == CutType.Dovetail));
                    }

                    var parsedBeamWithCuts = AnalyzeBeamModelForCuts(parsedBeam);
                    parsedMembers.Add(parsedBeamWithCuts);
                }
            }

            // Pad nailing runs only when the setting is on and the layer has top or bottom pads;
            // each pad is nailed against all members parsed in this call.
            if (_frameAnalyzerConfig.AdvancedConfig?.MainFrameConfig?.PadsNailingSettings?.Perform == true
                && (layer.LayerTopPads?.Count > 0 || layer.LayerBottomPads?.Count > 0))
            {
                foreach (var pad in parsedMembers)
                {
                    if (layer.MemberIsPad(pad.ParsedBeam.E))
                    {
                        var newCuts = CalculateNailingForPad(pad, parsedMembers, parsedFrame, layer);
                        // A null result from the pad parser adds nothing.
                        if (newCuts != null) pad.Cuts.AddRange(newCuts);
                    }
                }
            }

            // Always called; each plate type is checked against its own configuration flag inside.
            NailTopBottomPlatesToStuds(parsedFrame, layer, parsedMembers);
            // Clears the progress line once every member has been processed.
            ProgressUtilities.SetComment("", false);
            return parsedMembers;
        }

        protected IParsedBeamWithCuts AnalyzeBeamModelForCuts(IParsedBeam beamM)
        {
            // A null result from the chained parser becomes an empty list, so the factory always
            // gets a list.
            var cuts = _cutsParser.AnalyzeElementForCuts(beamM) ?? new List<ICut>();

            return _parsedBeamFactory.Create(beamM, cuts);
        }


        /// <summary>
        /// The bottom and top plate checks are independent, so a member that counts as both is
        /// nailed twice, once with each settings set.
        /// </summary>
        private void NailTopBottomPlatesToStuds(IParsedHost parsedFrame, FrameLayerM layer,
            List<IParsedBeamWithCuts> parsedMembers)
        {
            foreach (var member in parsedMembers)
            {
                if (layer.IsBottomPlate(member.ParsedBeam.E) &&
                    _frameAnalyzerConfig.AdvancedConfig?.MainFrameConfig?.PerformBottomPlatesToStudsNailing() == true)
                {
                    NailPlateToConnectedStuds(member, parsedMembers,
                        _frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.BottomPlatesNailingSettings,
                        layer.IsStud);
                }

                if (layer.IsTopPlate(member.ParsedBeam.E) &&
                    _frameAnalyzerConfig.AdvancedConfig?.MainFrameConfig?.PerformTopPlatesToStudsNailing() == true)
                {
                    NailPlateToConnectedStuds(member, parsedMembers,
                        _frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.TopPlatesNailingSettings,
                        layer.IsStud);
                }
            }
        }

        /// <summary>
        /// Connected beams are recomputed against all members and written to the plate, and then
        /// only studs that pass the settings' stud filter are nailed. Any exception is caught and
        /// ignored, so a failing plate is left without nails but may already have its
        /// ConnectedBeams set.
        /// </summary>
        private void NailPlateToConnectedStuds(IParsedBeamWithCuts plate, List<IParsedBeamWithCuts> members,
            PlatesToStudsNailingConfiguration nailingSettings,
            Predicate<Element> isStud)
        {
            try
            {
                plate.ParsedBeam.ConnectedBeams =
                    _beamConnectedElementsCollector.CollectConnectedBeams(plate.ParsedBeam, members
                        .Select(x => x.ParsedBeam).ToList());
                if (plate.ParsedBeam.ConnectedBeams.IsNotEmpty())
                {
                    var connectedStuds = plate.ParsedBeam.ConnectedBeams.FindAll(x =>
                        isStud(x.Beam.E) && nailingSettings.StudsFilter.Filter.Belongs(x.Beam.E));
                    if (connectedStuds.IsNotEmpty())
                    {
                        this._plateToStudNailer.Nail(plate, connectedStuds, nailingSettings);
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Discord and DiscordLock saws drop half-joint cuts, Auxiliary and Calma saws drop end
        /// half-lapped cuts, and other saw types keep both. The list is changed in place, and on an
        /// exception it is returned as far as it was filtered.
        /// </summary>
        private List<CutInfo> FilterCutsByDetailsBySaw(List<CutInfo> parsedBeamInitialCutouts)
        {
            try
            {
                if (Core.SawType == CncType.Discord || Core.SawType == CncType.DiscordLock)
                {
                    parsedBeamInitialCutouts.RemoveAll(x => x.Type == CutType.Half_joint);
                }
                else if (Core.SawType == CncType.Auxiliary || Core.SawType == CncType.Calma)
                {
                    parsedBeamInitialCutouts.RemoveAll(x => x.Type == CutType.EndHalfLapped);
                }

                if (_frameAnalyzerConfig.FrameDetailsFiltering != null)
                    parsedBeamInitialCutouts = FilterOutNails(parsedBeamInitialCutouts);
            }
            catch (Exception e)
            {
            }

            return parsedBeamInitialCutouts;
        }

        /// <summary>
        /// Nailing lines keep only generating elements that pass the details filter, and a line is
        /// dropped when none are left. For example, a line made by two elements, one of them
        /// rejected, stays with one element. Surviving nailing lines are moved to the end of the
        /// list.
        /// </summary>
        private List<CutInfo> FilterOutNails(List<CutInfo> parsedBeamInitialCutouts)
        {
            List<CutInfo> cutsNails = parsedBeamInitialCutouts.FindAll(c => c.Type == CutType.NailingLine);
            if (cutsNails.IsEmpty())
            {
                return parsedBeamInitialCutouts;
            }

            parsedBeamInitialCutouts.RemoveAll(c => c.Type == CutType.NailingLine);
            foreach (var cut in cutsNails)
            {
                cut.GeneratingElements?.RemoveAll(x => !_frameAnalyzerConfig.FrameDetailsFiltering.Belongs(x));
            }

            cutsNails.RemoveAll(x => x.GeneratingElements.IsEmpty());
            if (cutsNails.IsNotEmpty())
            {
                parsedBeamInitialCutouts.AddRange(cutsNails);
            }

            return parsedBeamInitialCutouts;
        }

        /// <summary>
        /// Runs only when both b and h are non-zero. If the width or height measured from solids
        /// differs from the distance between opposite original bounding planes, the beam is
        /// switched to its original bounding geometry. For example, a solid width of 88 against a
        /// back-to-front distance of 89 sets the flag, while 89 against 89 leaves it unchanged.
        /// Exceptions are caught and ignored.
        /// </summary>
        private void SetDistanceCalculationByNominalSizeIfNeeded(IParsedBeam parsedBeam)
        {
            try
            {
                var b = parsedBeam.b();
                var h = parsedBeam.h();
                if (!b.IsDoubleEqual(0)
                    && !h.IsDoubleEqual(0))
                {
                    var w = parsedBeam.BpOriginalGeometry.Back.DistanceTo(parsedBeam.BpOriginalGeometry.Front);
                    var d = parsedBeam.BpOriginalGeometry.Top.DistanceTo(parsedBeam.BpOriginalGeometry.Bottom);

                    var wBounding = parsedBeam.W_by_Solids;
                    var hBounding = parsedBeam.H_by_Solids;
                    if (!wBounding.IsDoubleEqual(w)
                        || !hBounding.IsDoubleEqual(d))
                    {
                        parsedBeam.UseBpOriginalGeometry = true;
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        private List<ICut>? CalculateNailingForPad(IParsedBeamWithCuts pad, List<IParsedBeamWithCuts> parsedMembers,
            IParsedHost parsedFrame, FrameLayerM layer)
        {
            // A new pad nailing parser is created on each call from the injected analyzer
            // configuration.
            return new PadsNailingCutParser(_frameAnalyzerConfig).Calculate(pad, parsedMembers, parsedFrame, layer);
        }

        /// <summary>
        /// Acts only when the dovetail element's location curve runs along the beam's left plane
        /// normal in either direction, with a tolerance of 0.0001. That element is deleted inside a
        /// sub-transaction, the document is regenerated and the beam is parsed again. BPInitial
        /// keeps the planes from before the deletion and BPOriginal takes the reparsed planes, and
        /// the start-plane action is applied to both.
        /// </summary>
        private void RecalculateBoundingPlanes(IParsedHost parsedFrame, IParsedBeam parsedBeam,
            CutInfo cut)
        {
            try
            {
                if (cut.Type == CutType.Dovetail)
                {
                    var curve = cut.CuttingElement.GetLocationCurveCurve();
                    if (curve != null
                        && curve.Direction().AreEqualInAnyDirection(parsedBeam.BP.Left.Normal, 0.0001))
                    {
                        _docH.StartSubTransaction();
                        try
                        {
                            cut.CuttingElement.DeleteElement();
                            _docH.RegenerateDocument();

                            var newBeam = _parsedBeamProviderProvider
                                .Provide(new BeamParserProviderArgs(parsedFrame, parsedBeam.E))
                                .Parse(
                                    parsedBeam.E, parsedFrame.Frame.GetFrameVectors().AppliedTransform);
                            if (newBeam?.BP != null)
                            {
                                parsedBeam.BPInitial = parsedBeam.BP;
                                parsedBeam.BPOriginal = newBeam.BP;
                                _setStartPlaneFunc(parsedBeam.BPInitial);
                                _setStartPlaneFunc(parsedBeam.BPOriginal);
                            }
                        }
                        finally
                        {
                            // The sub-transaction is committed in finally, so the deletion is
                            // committed even if the reparse throws.
                            _docH.CommitSubTransaction();
                        }

                        _docH.RegenerateDocument();
                    }
                }
            }
            catch
            {
            }
        }

        protected void CalculateBoundaryPoints(IParsedBeam pb, IParsedHost parsedFrame)
        {
            // Overwrites any corner points the beam already had with those computed against the
            // whole frame.
            pb.CornerPoints = _boundaryPointsCalculator.Calculate(parsedFrame, pb);
        }

        /// <summary>
        /// Runs only when any of the four plate or stud position flags is set. Excluded layer beams
        /// that were not parsed yet are parsed through AnalyzeMembers, which also runs pad and
        /// plate nailing on them. They serve only as neighbours and do not get markings themselves.
        /// </summary>
        public void CollectConnectedBeamsPositionInfo(IParsedHost parsedFrame, FrameLayerM layer,
            FrameAnalyzerConfiguration frameAnalyzerConfig, List<IParsedBeamWithCuts> parsedMembers)
        {
            if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions
                || frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions
                || frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers
                || frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
            {
                var fullParsedMembers = parsedMembers.Select(x => x).ToList();
                if (!CollectionUtils.IsNullOrEmptyIList(layer.ExcludedLayerBeams))
                {
                    // Beams are matched by UniqueId, so an excluded beam that is already among the
                    // parsed members is not parsed a second time.
                    var nonParsedBeams = layer.ExcludedLayerBeams.FindAll(x =>
                            !parsedMembers.Any(m => m.ParsedBeam.E.UniqueId == x.UniqueId)
                    );
                    if (!CollectionUtils.IsNullOrEmptyIList(nonParsedBeams))
                    {
                        var parsedBeams = AnalyzeMembers(
                            parsedFrame,
                            layer,
                            nonParsedBeams, "AnalyzingFrameBeamMembers");

                        if (!CollectionUtils.IsNullOrEmptyIList(parsedBeams))
                        {
                            fullParsedMembers.AddRange(parsedBeams);
                        }
                    }
                }

                var topMostPlates = layer.LayerTopMostPlates;


                foreach (var parsedMember in parsedMembers)
                {
                    // Connected beams already set, for example by plate-to-stud nailing, are kept;
                    // only empty ones are collected against the full member list.
                    if (parsedMember.ParsedBeam.ConnectedBeams.IsEmpty())
                    {
                        parsedMember.ParsedBeam.ConnectedBeams = _beamConnectedElementsCollector
                            .CollectConnectedBeams(parsedMember.ParsedBeam,
                                fullParsedMembers.Select(x => x.ParsedBeam)
                                    .ToList());
                    }

                    parsedMember.ParsedBeam.BeamMarkings(_markingCollector.CalculateBeamMarkings(parsedMember.ParsedBeam));
                    if (!CollectionUtils.IsNullOrEmptyIList(parsedMember.ParsedBeam.BeamMarkings()))
                    {
                        // Filtering runs only when the collector returned markings, and its result
                        // replaces the whole marking list.
                        var markings =
                            FilterMarkingsByConfig(frameAnalyzerConfig, parsedMember, fullParsedMembers,
                                parsedMember.ParsedBeam.BeamMarkings());
                        parsedMember.ParsedBeam.BeamMarkings(markings);
                    }

                    if (topMostPlates != null
                        && topMostPlates.Any(x => x.UniqueId == parsedMember.ParsedBeam.E.UniqueId))
                    {
                        var additionalMarkings =
                            _topPlatesExternalIntersectionsMarkingsProvider?.CalculateBeamMarkings(parsedMember
                                .ParsedBeam);
                        if (!CollectionUtils.IsNullOrEmptyIList(additionalMarkings))
                        {
                            // The additional markings for top-most plates are appended after
                            // filtering, so they are never checked against the naming rule.
                            var allMarkings = parsedMember.ParsedBeam.BeamMarkings();
                            allMarkings.AddRange(additionalMarkings);
                            parsedMember.ParsedBeam.BeamMarkings(allMarkings);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The positioning beam's rule, stud or plate, decides whether position markings are
        /// allowed at all. If they are not, an empty list is returned and all markings are removed.
        /// Each marking is then checked with the rule of the beam it marks, and on any exception
        /// the unfiltered input list is returned.
        /// </summary>
        private List<MarkingInfo> FilterMarkingsByConfig(FrameAnalyzerConfiguration frameAnalyzerConfig,
            IParsedBeamWithCuts parsedBeamWithCuts, List<IParsedBeamWithCuts> parsedMembers,
            List<MarkingInfo>? markingInfos)
        {
            try
            {
                var filteredMarkings = new List<MarkingInfo>();

                var rule = parsedBeamWithCuts.ParsedBeam.E.IsStudByContainsOrEmptyUsage()
                    ? frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                    : frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule;

                if (rule.EnableMarkPositionMembers)
                {
                    foreach (var m in markingInfos)
                    {
                        var curRule = m.Beam.E.IsStudByContainsOrEmptyUsage()
                            ? frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                            : frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule;
                        if (IsValidMarking(curRule, parsedBeamWithCuts, parsedMembers,
                                m))
                        {
                            filteredMarkings.Add(m);
                        }
                    }
                }

                return filteredMarkings;
            }
            catch
            {
            }

            return markingInfos;
        }

        /// <summary>
        /// Takes the bounding plane of the positioning beam at the marking's position and projects
        /// the marked beam's fence-side normal onto it. A rotated member fails when rotation is not
        /// allowed. A member with cut ends fails only if it has Other cuts at the marked end and
        /// none of their distinct edge points lies within 0.001 of that plane. A marked beam that
        /// is not found, or that has no such cuts, passes, and any exception gives false.
        /// </summary>
        private bool IsValidMarking(NamingRuleCommon rule, IParsedBeamWithCuts parsedBeamWithCuts,
            List<IParsedBeamWithCuts> parsedMembers,
            MarkingInfo mi)
        {
            try
            {
                var positionPlane =
                    parsedBeamWithCuts.ParsedBeam.BP.GetBoundingPlaneByPosition(mi.Position);


                var beamMarkingPlaneDir =
                    mi.Beam.BP.FenceSide.Normal.GetVectorOnPlane(positionPlane);

                // Проверям положение маркируемого элемента к позиционируемому элементу
                if (!rule.IncludeRotatedPrintElementPositions
                    && !beamMarkingPlaneDir.IsVectorsEqualAnySideByPointCompare(
                        parsedBeamWithCuts.ParsedBeam.BP.FenceSide.Normal))
                {
                    return false;
                }

                // Проверям, что вырезы на торце маркируемого элемента касаются плоскости позиции
                if (!rule.IncludeWithCutEndsPrintElementPositions)
                {
                    var markingBeam =
                        parsedMembers.Find(x =>
                            x.ParsedBeam.E.UniqueId == mi.Beam.E.UniqueId);
                    if (markingBeam != null)
                    {
                        // выбераем глобальные вырезы для детали
                        var detailCuts = markingBeam.Cuts.FindAll(x =>
                            x.Type == CutType.Other
                            && x.CutData.Position == mi.BeamEndPosition);
                        if (!CollectionUtils.IsNullOrEmptyIList(detailCuts))
                        {
                            var pointsOfCuts = new List<XYZ>();
                            foreach (var cut in detailCuts)
                            {
                                foreach (var face in cut.CutData.AllFaces)
                                {
                                    var curvesOfEdges = face.EdgesAll.GetEdgesAsCurves();
                                    var pointsOfCurves = curvesOfEdges.GetPointsOfCurves(true, true);
                                    pointsOfCuts.AddRange(pointsOfCurves);
                                }
                            }

                            pointsOfCuts = pointsOfCuts.GetDistinctPoints().ToList();

                            if (!pointsOfCuts.Any(p => p.IsPointOnPlane(positionPlane, 0.001)))
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// A structural detail is linked to the member whose element id equals its family
        /// instance's host id. A beam with no matching details keeps its previous HostedDetails,
        /// and a detail whose host is not among the members is linked to none of them.
        /// </summary>
        private void CollectStructuralDetailsForBeams(List<IParsedBeamWithCuts> parsedMembers,
            List<IParsedBeamWithCuts> parsedStructuralConnectionMembers)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parsedMembers)
                    && !CollectionUtils.IsNullOrEmptyIList(parsedStructuralConnectionMembers))
                {
                    foreach (var parsedBeam in parsedMembers)
                    {
                        var photableConnections =
                            parsedStructuralConnectionMembers.FindAll(x =>
                                (x.ParsedBeam.E as FamilyInstance)?.Host?.Id == parsedBeam.ParsedBeam.E.Id);
                        if (!CollectionUtils.IsNullOrEmptyIList(photableConnections))
                        {
                            parsedBeam.ParsedBeam.HostedDetails = photableConnections;
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
