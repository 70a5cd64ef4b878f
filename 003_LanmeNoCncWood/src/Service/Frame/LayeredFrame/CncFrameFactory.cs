/*
 * Builds CNC frame models from framed Revit hosts. Each compound-structure layer of a host becomes
 * a layer object, which the shared layer-member collector fills with members. The finished frame
 * then gets cuts, inner/outer flags, indices counted from the core, and bounding planes. For an
 * assembly, one frame is built per host first. Layers at the same position relative to each host's
 * main layer are then merged into one assembly layer whose properties are chosen by majority vote.
 * Every failure while building is traced and turned into a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.Frame;
using LanmeNo.CncWood.BuisnessLogic.Frame.MembersCollection;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
 
namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public class CncFrameFactory
    {
        private readonly DocumentContainer _docH;
        private readonly LayersMembersCollector _cncFrameLayersMembersCollector;
        /// <summary>
        /// Shared by all instances. Only the three-argument Create writes it, and only the
        /// constructor reads it.
        /// </summary>
        private static HostType _lastExportedHostType;
        /// <summary>
        /// A snapshot taken at construction, so a later Create with another host type does not
        /// change the type this instance writes into its frames.
        /// </summary>
        private HostType _exportedHostType;
 
        private CncFrameFactory(DocumentContainer docH, LayersMembersCollector cncFrameLayersMembersCollector)
        {
            _docH = docH;
            _cncFrameLayersMembersCollector = cncFrameLayersMembersCollector;
            _exportedHostType = _lastExportedHostType;
        }
        public static CncFrameFactory Create(DocumentContainer docH, LayersMembersCollector cncFrameLayersMembersCollector, HostType exportedHostType)
        {
            // Set before constructing because the constructor reads the static value instead of
            // taking it as a parameter.
            _lastExportedHostType = exportedHostType;
            return new CncFrameFactory(docH, cncFrameLayersMembersCollector);
        }

        // Takes the host type the running export last set (that value is shared by all factories).
        public static CncFrameFactory Create(DocumentContainer docH, LayersMembersCollector cncFrameLayersMembersCollector)
        {
            return new CncFrameFactory(docH, cncFrameLayersMembersCollector);
        }
 
        /// <summary>
        /// Returns null both when the host yields no layers and when any step throws, so callers
        /// cannot tell the two cases apart.
        /// </summary>
        public ICncFrame CreateCncFrame(FrameAnalyzerConfiguration frameAnalyzerConfig, WallAndFrames framedHost)
        {
            try
            {
                var cncFrame = InitCncFrameStructure(frameAnalyzerConfig, framedHost);
 
                if (cncFrame.GetLayers().IsEmpty())
                {
                    return null;
                }
                // Cuts come only from this host's direct frame host; the assembly path repeats
                // this call for every host.
                cncFrame.AddFrameCuts(_cncFrameLayersMembersCollector.CollectCutsByHostElements(framedHost.FrameHost.DirectFrameHost));
                // The same three finishing steps, in the same order, also close
                // CreateCncAssemblyFrame.
                cncFrame.GetLayers().AssignInnerOuterLayer();
                cncFrame.GetLayers().AssignLayerIndexFromCore();
                cncFrame.GetLayers().DefineInnerOuterPlanes(cncFrame);
                return cncFrame;
            }
            catch (Exception ex)
            {
                // The exception is swallowed after tracing; the null below is the failure result.
                System.Diagnostics.Trace.WriteLine(ex);
            }
            return null;
        }
 
        /// <summary>
        /// Shared by both creation paths. It returns the frame even when no layer was added, and
        /// each caller applies its own check: CreateCncFrame looks for any layer, the assembly path
        /// for a main layer.
        /// </summary>
        private ICncFrame InitCncFrameStructure(FrameAnalyzerConfiguration frameAnalyzerConfig, WallAndFrames framedHost)
        {
            ICncFrame cncFrame = CncFrame.Init(framedHost).Set(_exportedHostType);
            cncFrame.FrameAnalyzerConfig = frameAnalyzerConfig;
            // Hosted reference geometry is gathered only for this saw type; otherwise
            // HostedGeometryObjects is not set here.
            if (Core.SawType == CncType.NailWriterGun)
            {
                const string nameFilterText = "CNC Reference";
                cncFrame.HostedGeometryObjects = GetHostedGeometryObjects(cncFrame.GetHostElement(), nameFilterText);
            }
            var compoundStructureLayers = WallAndFramesExtensions.GetFrameCompoundStructureLayerInfos(framedHost);
            if (!CollectionUtils.IsNullOrEmptyIList(compoundStructureLayers))
            {
                compoundStructureLayers.Reverse();
                // The configuration is looked up once from the parent host's type and reused for
                // every layer.
                var frameHostConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(HostObjectUtilities.GetHostObjectType(framedHost.FrameHost.ParentHost));
                foreach (var frameCompoundStructureLayer in compoundStructureLayers)
                {
                    // A null layer is simply not added; it is neither counted nor reported.
                    FrameLayerM cncFrameLayer = InitFrameLayer(cncFrame, framedHost, frameHostConfig, frameCompoundStructureLayer);
                    if (cncFrameLayer != null)
                    {
                        // The collector's return value replaces the local layer, so the planes,
                        // the designation fix and AddLayer all act on the returned object.
                        cncFrameLayer = _cncFrameLayersMembersCollector.CollectMembers(framedHost.FrameHost, cncFrameLayer, frameCompoundStructureLayer, frameAnalyzerConfig);
                        CalculateInteriorExteriorPlanesByFrameNorma(frameCompoundStructureLayer, cncFrame, cncFrameLayer);
                        cncFrameLayer.TryToFixLayerDesignation();
                        cncFrame.AddLayer(cncFrameLayer);
                    }
                }
            }
            // Runs after the loop, so it sees every layer added to the frame.
            _cncFrameLayersMembersCollector.ConcatNailingFreeZones(cncFrame);
            return cncFrame;
        }
 
        /// <summary>
        /// Returns one curve list per hosted family instance that contributes at least one curve.
        /// Other hosted elements, non-curve geometry and instances left with no curves produce
        /// nothing.
        /// </summary>
        public List<List<GeometryObject>> GetHostedGeometryObjects(Element element, string nameFilterText = null)
        {
            List<Element> elements = element.GetHostedElements(ElementInfoCS.GetHostElement, false).ToList();
            var opt = new Options { DetailLevel = ViewDetailLevel.Coarse };
            var doc = element.Document;
            var transGos = new Dictionary<Transform, List<GeometryObject>>();
 
            // Hosted elements that are not family instances are dropped here; the `as` cast cannot
            // yield null after the type test.
            var raw = elements.Where(e => e is FamilyInstance)
                .Select(e => e as FamilyInstance).ToList();
 
            // With no filter (null, empty or whitespace), every geometry object of each instance
            // is kept.
            if (string.IsNullOrWhiteSpace(nameFilterText))
            {
                // ToDictionary throws if two instances give keys that compare equal. That
                // exception reaches the try blocks of both frame-creation methods and becomes a
                // null frame.
                transGos = raw
                    .Select(ii =>
                        new KeyValuePair<Transform, List<GeometryObject>>(ii.GetTransform(),
                            ii.GetAllGeometryObjects(opt)))
                    .ToDictionary(k => k.Key, k => k.Value);
            }
            else
            {
                // Keeps only objects whose graphics style element has exactly the filter name.
                // Objects whose style id resolves to no element fail the null-conditional
                // comparison and are dropped.
                transGos = raw
                    .Select(ii =>
                        new KeyValuePair<Transform, List<GeometryObject>>(ii.GetTransform(),
                            ii.GetAllGeometryObjects(opt).Where(go => doc.GetElement(go.GraphicsStyleId)?.Name == nameFilterText).ToList()))
                    .ToDictionary(k => k.Key, k => k.Value);
            }
 
            var hostedExtractedCurveSegmentGeometry2 = new List<List<GeometryObject>>();
            foreach (var item in transGos)
            {
                var curveGeometrySegments = new List<GeometryObject>();
                var trans = item.Key;
                foreach (var val in item.Value)
                {
                    if (val is Curve curveGo)
                    {
                        // Each curve is mapped through the transform of the instance it came from,
                        // producing a new curve.
                        Curve wcCurve = curveGo.CreateTransformed(trans);
                        curveGeometrySegments.Add(wcCurve);
                    }
                }
                if (curveGeometrySegments.IsNotEmpty())
                {
                    hostedExtractedCurveSegmentGeometry2.Add(curveGeometrySegments);
                }
            }
            return hostedExtractedCurveSegmentGeometry2;
        }
 
        /// <summary>
        /// Hosts whose frame has no main layer are left out of layer merging. Their cuts are still
        /// collected below, because that loop walks every entry in framedHosts.
        /// </summary>
        public ICncFrame CreateCncAssemblyFrame(FrameAnalyzerConfiguration frameAnalyzerConfig, AssemblyInstance assemblyInstance, List<WallAndFrames> framedHosts)
        {
            try
            {
                List<ICncFrame> hostedFrames = new List<ICncFrame>();
                foreach (var framedHost in framedHosts)
                {
                    var cncFrame = InitCncFrameStructure(frameAnalyzerConfig, framedHost);
                    if (cncFrame.GetMainLayer() != null)
                    {
                        hostedFrames.Add(cncFrame);
                    }
                }
 
                if (hostedFrames.IsEmpty())
                {
                    return null;
                }
 
                // Each list holds the layers that sit at the same offset from the main layer
                // across all kept frames. The lists are ordered from the farthest layer before
                // main, through main, to the farthest layer after main.
                var orderedLayerLists = CollectLayersByFrames(hostedFrames);
                ICncFrame cncAssemblyFrame = CncAssemblyFrame.Init(assemblyInstance, framedHosts).Set(_exportedHostType);
                cncAssemblyFrame.FrameAnalyzerConfig = frameAnalyzerConfig;
                foreach (var orderedLayerList in orderedLayerLists)
                {
                    // Each property takes the most common value in the group. GroupBy keeps
                    // first-seen order and OrderByDescending is stable, so a tie goes to the value
                    // met first. Thicknesses 100, 120, 100 give 100; thicknesses 120, 100 give
                    // 120.
                    var configType = orderedLayerList.GroupBy(x => x.FramesConfigType).OrderByDescending(x => x.Count()).FirstOrDefault()?.FirstOrDefault()?.FramesConfigType ?? ConfigurationType.Wood;
                    var layType = orderedLayerList.GroupBy(x => x.LayerTypeFromConfig).OrderByDescending(x => x.Count()).FirstOrDefault()?.FirstOrDefault()?.LayerTypeFromConfig ?? FrameLayerType.NotSpecified;
                    var designType = orderedLayerList.GroupBy(x => x.LayerDesignation).OrderByDescending(x => x.Count()).FirstOrDefault()?.FirstOrDefault()?.LayerDesignation ?? LayerDesignationType.Skip;
                    var thickness = orderedLayerList.GroupBy(x => x.Thickness).OrderByDescending(x => x.Count()).FirstOrDefault()?.FirstOrDefault()?.Thickness ?? 0;
                    var isVirtual = orderedLayerList.GroupBy(x => x.IsVirtualByCompoundLayerStructureInfo).OrderByDescending(x => x.Count()).FirstOrDefault()?.FirstOrDefault()?.IsVirtualByCompoundLayerStructureInfo ?? false;
                    // Material has no fallback, so the assembly layer may get a null material.
                    var material = orderedLayerList.GroupBy(x => x.GetLayerMaterial()).OrderByDescending(x => x.Count()).FirstOrDefault()?.FirstOrDefault()?.GetLayerMaterial();
                    var mftype = orderedLayerList.GroupBy(x => x.GetLayerFunction()).OrderByDescending(x => x.Count()).FirstOrDefault()?.FirstOrDefault()?.GetLayerFunction() ?? MaterialFunctionAssignment.None;
                    // The sheathing and split flags are not voted: one layer with the flag set
                    // turns it on for the merged layer.
                    var assemblyLayer = FrameLayerM.Init(cncAssemblyFrame, thickness)
                        .SetIsVirtualByCompoundLayerStructureInfo(isVirtual)
                        .SetLayerMaterial(material)
                        .SetLayerFunction(mftype)
                        .SetFrameLayerType(layType)
                        .SetFrameConfigurationType(configType)
                        .SetLayerDesignationType(designType)
                        .SetIsSheathingByConfig(orderedLayerList.Any(layer => layer.IsSheatingByConfig()))
                        .SetWasSplitAdditionallySplitToParts(orderedLayerList.Any(layer => layer.WasSplitAdditionallySplitToParts));
                    // The exterior flag follows the same any-of rule.
                    assemblyLayer.IsExteriorFromCore = orderedLayerList.Any(layer => layer.IsExteriorFromCore);
                    foreach (var layerF in orderedLayerList)
                    {
                        assemblyLayer.AgregateElements(layerF);
                    }
                    // Both planes are copied from the group's first layer, which belongs to the
                    // earliest frame in hostedFrames that has a layer at this offset. The other
                    // frames' planes are ignored.
                    assemblyLayer.PI = orderedLayerList[0].PI;
                    assemblyLayer.PE = orderedLayerList[0].PE;
                    cncAssemblyFrame.AddLayer(assemblyLayer);
                }
                // As in InitCncFrameStructure, nailing-free zones are joined only once all layers
                // have been added.
                _cncFrameLayersMembersCollector.ConcatNailingFreeZones(cncAssemblyFrame);
                // Must follow the layer loop, because members are matched against the merged
                // layers' boundaries and against the parts and framings already in the frame.
                CollectAdditionalMemberByAssmebly(cncAssemblyFrame);
                foreach (var item in framedHosts)
                {
                    cncAssemblyFrame.AddFrameCuts(_cncFrameLayersMembersCollector.CollectCutsByHostElements(item.FrameHost.DirectFrameHost));
                }
                cncAssemblyFrame.GetLayers().AssignInnerOuterLayer();
                cncAssemblyFrame.GetLayers().AssignLayerIndexFromCore();
                cncAssemblyFrame.GetLayers().DefineInnerOuterPlanes(cncAssemblyFrame);
                return cncAssemblyFrame;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            return null;
        }
 
        /// <summary>
        /// Adds assembly members that no host frame claimed to the layer containing their
        /// bounding-box centre. Any failure, for one member or for the whole step, is ignored and
        /// the frame is kept as it is.
        /// </summary>
        private void CollectAdditionalMemberByAssmebly(ICncFrame cncFrame)
        {
            try
            {
                // Anything thrown while reading the assembly's members is caught by the outer
                // handler.
                List<Element> otherMembers = (cncFrame.GetHostElement() as AssemblyInstance).GetMembers();
                if (otherMembers.IsEmpty())
                {
                    return;
                }
                // Members are matched by UniqueId, so an element already among the frame's parts
                // or framings is never added a second time.
                otherMembers.RemoveAll(member => cncFrame.FrameAllParts.Any(part => part.UniqueId == member.UniqueId) || cncFrame.FrameAllFramings.Any(beam => beam.UniqueId == member.UniqueId));
                if (otherMembers.IsEmpty())
                {
                    return;
                }
                // Keeps only Parts, plus family instances of the category id tested here that have
                // non-zero volume; every other member is discarded.
                otherMembers.RemoveAll(member => !(member is Part) && !(member is FamilyInstance instance && member.Category.Id.IntOrLong() == -2001320 && member.IsNonZeroVolume()));
                if (otherMembers.IsEmpty())
                {
                    return;
                }
                foreach (var otherMember in otherMembers)
                {
                    try
                    {
                        var memebrCenter = otherMember.GetBoundingBoxMidPoint();
                        if (memebrCenter == null) continue;
                        // The first layer whose boundaries contain the centre wins. A member with
                        // no centre, or whose centre lies in no layer, is skipped.
                        var owernLayer = cncFrame.GetLayers().Find(x => x.IsInBoundaries(memebrCenter));
                        if (owernLayer == null) continue;
                        if (otherMember is Part part)
                        {
                            owernLayer.LayerParts.Add(part);
                        }
                        else if (otherMember is FamilyInstance instance && !owernLayer.BeamComponentTypesByFrameConfig.ContainsKey(instance.UniqueId))
                        {
                            // The key check matters because Dictionary.Add throws on a duplicate
                            // UniqueId. A family instance already typed in this layer is therefore
                            // kept out of LayerElements too; Parts get no such check.
                            owernLayer.LayerElements.Add(instance);
                            owernLayer.BeamComponentTypesByFrameConfig.Add(instance.UniqueId, owernLayer.DefineTypesByFrameConfigType(instance, null, cncFrame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise));
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }
        /// <summary>
        /// Groups layers across frames by their offset from each frame's main layer. For example,
        /// frame A has layers [a0, a1, MA, a3] and frame B has [MB, b1, b2]. The result is [a0],
        /// [a1], [MA, MB], [a3, b1], [b2].
        /// </summary>
        private static List<List<FrameLayerM>> CollectLayersByFrames(List<ICncFrame> hostedFrames)
        {
            Dictionary<int, List<FrameLayerM>> rightFrameLayerList = new Dictionary<int, List<FrameLayerM>>();
            List<FrameLayerM> mainLayerList = new List<FrameLayerM>();
            Dictionary<int, List<FrameLayerM>> leftFrameLayerList = new Dictionary<int, List<FrameLayerM>>();
 
            foreach (var frame in hostedFrames)
            {
                var layers = frame.GetLayers();
                // FindIndex gives -1 when no layer is main. In that case nothing goes into the
                // main list, no left groups are made, and every layer lands in the right groups
                // starting at offset 0.
                int mainLayerIndex = layers.FindIndex(x => x.IsMain);
                if (mainLayerIndex >= 0)
                {
                    mainLayerList.Add(layers[mainLayerIndex]);
                }
                if (mainLayerIndex + 1 <= layers.Count)
                {
                    var rightlayerCounter = 0;
                    // Offset 0 is the layer right after main, so in the example a3 and b1 share
                    // key 0.
                    for (int i = mainLayerIndex + 1; i < layers.Count; i++)
                    {
                        if (!rightFrameLayerList.ContainsKey(rightlayerCounter))
                        {
                            rightFrameLayerList.Add(rightlayerCounter, new List<FrameLayerM>());
                        }
                        rightFrameLayerList[rightlayerCounter].Add(layers[i]);
                        rightlayerCounter++;
                    }
                }
                if (mainLayerIndex > 0)
                {
                    // Keys run downward from main index minus one, so key 0 is the layer next to
                    // main and the highest key is the first layer. For frame A, a1 gets key 0 and
                    // a0 gets key 1.
                    var leftlayerCounter = mainLayerIndex - 1;
                    for (int i = 0; i < mainLayerIndex; i++)
                    {
                        if (!leftFrameLayerList.ContainsKey(leftlayerCounter))
                        {
                            leftFrameLayerList.Add(leftlayerCounter, new List<FrameLayerM>());
                        }
                        leftFrameLayerList[leftlayerCounter].Add(layers[i]);
                        leftlayerCounter--;
                    }
                }
            }
            var orderedLayerLists = new List<List<FrameLayerM>>();
            if (leftFrameLayerList.IsNotEmpty())
            {
                // Sorting the keys in descending order puts the layer farthest before main first.
                orderedLayerLists.AddRange(leftFrameLayerList.OrderByDescending(x => x.Key).Select(x => x.Value));
            }
            if (mainLayerList.IsNotEmpty())
            {
                orderedLayerLists.Add(mainLayerList);
            }
            if (rightFrameLayerList.IsNotEmpty())
            {
                // Values is enumerated without a sort. Each new right key is one past the largest
                // key already present, so keys were inserted in the order 0, 1, 2 and so on.
                orderedLayerLists.AddRange(rightFrameLayerList.Values.ToList());
            }
            return orderedLayerLists;
        }
 
        /// <summary>
        /// Each plane passes through the midpoint of the layer's interior or exterior curve, with
        /// the frame normal as its normal. A missing curve leaves that plane as it was.
        /// </summary>
        private static void CalculateInteriorExteriorPlanesByFrameNorma(CompoundStructureLayerInfo compoundStructureLayer, ICncFrame cncFrame, FrameLayerM frameLayer)
        {
            Curve interiorCurve = compoundStructureLayer.GetInteriorCurve(cncFrame.GetFrameVectors().Normal);
            if (interiorCurve != null)
            {
                frameLayer.PI = interiorCurve.GetMiddlePointOfCurve().NewPlane(cncFrame.GetFrameVectors().Normal);
            }
 
            Curve exteriorCurve = compoundStructureLayer.GetExteriorCurve(cncFrame.GetFrameVectors().Normal);
            if (exteriorCurve != null)
            {
                frameLayer.PE = exteriorCurve.GetMiddlePointOfCurve().NewPlane(cncFrame.GetFrameVectors().Normal);
            }
        }
 
        private FrameLayerM InitFrameLayer(ICncFrame cncFrame, WallAndFrames framedHost, HostObjectAttrbutesAndLayerInfo frameHostConfig, CompoundStructureLayerInfo compoundStructureLayer)
        {
            // Null when the host has no configuration or the layer is not found in it; every use
            // below handles that with a null-conditional and a default.
            var layerConfigFromDB = frameHostConfig?.FindInConfig(_docH.Doc, compoundStructureLayer);
 
            List<TotalFrame> totalFramesFromElement = TotalFrameUtils.GetTotalFramesFromElement(framedHost.FrameHost, compoundStructureLayer);
 
            // The configuration type comes from the first total frame found for the layer; when
            // there is none, Wood is assumed.
            var framesConfigType = totalFramesFromElement.IsNotEmpty() ? totalFramesFromElement[0].GetConfigurationType() : ConfigurationType.Wood;
 
            FrameLayerType layerTypeFromConfig = frameHostConfig?.FindInConfig(_docH.Doc, compoundStructureLayer)?.FramingLayerType ?? FrameLayerType.NotSpecified;
 
            var layerType = DefineLayerType(framedHost.FrameHost.DirectFrameHost, compoundStructureLayer, framesConfigType, layerTypeFromConfig);
 
            if (layerType == LayerDesignationType.Skip)
            {
                return null;
            }
 
            // The thickness is the compound layer's width. Sheathing is flagged when the
            // configuration names a non-blank sheathing configuration GUID. Splitting into parts
            // follows the configuration and is false when there is no configuration.
            var frameLayer = FrameLayerM.Init(cncFrame, compoundStructureLayer.Layer.Width)
                .SetIsVirtualByCompoundLayerStructureInfo(compoundStructureLayer.IsVirtualLayer())
                .SetLayerMaterial(_docH.Doc.GetElement(compoundStructureLayer.Layer?.MaterialId) as Material)
                .SetLayerFunction(compoundStructureLayer.Layer.Function)
                .SetFrameLayerType(layerTypeFromConfig)
                .SetFrameConfigurationType(framesConfigType)
                .SetLayerDesignationType(layerType)
                .SetIsSheathingByConfig(!string.IsNullOrWhiteSpace(layerConfigFromDB?.SheathingConfigurationGUID))
                .SetWasSplitAdditionallySplitToParts(layerConfigFromDB?.AllowToSplitParts ?? false);
            frameLayer.IsExteriorFromCore = compoundStructureLayer.IsExteriorFromCore;
 
            frameLayer.IsExteriorFromCore = compoundStructureLayer.IsExteriorFromCore;
            return frameLayer;
        }
 
        /// <summary>
        /// Chooses a designation in priority order. A View or FamilyInstance host always gives
        /// MainFrame; otherwise the material function (membrane or insulation) decides, then the
        /// configured layer type, then the frames configuration type, and Invalid is returned when
        /// nothing matches. A layer configured as Sheathing whose function is Insulation gets
        /// Insulation. An unconfigured layer in a WoodNailer frame gets VerticalNailer.
        /// </summary>
        public LayerDesignationType DefineLayerType(Element host, CompoundStructureLayerInfo compoundLayerStructureInfo, ConfigurationType framesConfigType, FrameLayerType layerTypeFromConfig)
        {
            if (host is View || host is FamilyInstance)
            {
                return LayerDesignationType.MainFrame;
            }
 
            // An exception while reading the layer function is ignored, and the decision falls
            // through to the configured type.
            try
            {
                if (compoundLayerStructureInfo?.Layer != null)
                {
                    if (compoundLayerStructureInfo.Layer.Function == MaterialFunctionAssignment.Membrane)
                    {
                        return LayerDesignationType.Membrane;
                    }
                    if (compoundLayerStructureInfo.Layer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        return LayerDesignationType.Insulation;
                    }
                }            }
            catch
            {
                // ignored
            }
 
            switch (layerTypeFromConfig)
            {
                case FrameLayerType.Sheathing:
                case FrameLayerType.CorrugatedSheathing:
                    return LayerDesignationType.Sheathing;
                case FrameLayerType.DownFrame:
                    return LayerDesignationType.SecondaryFrame;
                case FrameLayerType.Framing:
                    return LayerDesignationType.MainFrame;
                case FrameLayerType.HorizontalBlock:
                    return LayerDesignationType.HorizontalNailer;
                case FrameLayerType.VerticalBlock:
                    return LayerDesignationType.VerticalNailer;
                case FrameLayerType.HorizontalSiding:
                    return LayerDesignationType.HorizontalSiding;
                case FrameLayerType.VerticalSiding:
                    return LayerDesignationType.VerticalSiding;
                case FrameLayerType.Panel:
                    return LayerDesignationType.Panel;
                default:
                    // Reached for NotSpecified and for any configured type not mapped above.
                    switch (framesConfigType)
                    {
                        case ConfigurationType.SecondaryFrame:
                            return LayerDesignationType.SecondaryFrame;
                        case ConfigurationType.WoodLog:
                        case ConfigurationType.Wood:
                            return LayerDesignationType.MainFrame;
                        case ConfigurationType.HorizontalNailer:
                            return LayerDesignationType.HorizontalNailer;
                        case ConfigurationType.WoodNailer:
                            return LayerDesignationType.VerticalNailer;
                        case ConfigurationType.Siding:
                            return LayerDesignationType.HorizontalSiding;
                        case ConfigurationType.VerticalSiding:
                            return LayerDesignationType.VerticalSiding;
                        default:
                            return LayerDesignationType.Invalid;
                    }
            }
        }
 
    }
}
