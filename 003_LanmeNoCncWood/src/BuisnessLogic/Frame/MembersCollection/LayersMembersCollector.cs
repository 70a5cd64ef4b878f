/*
 * Gathers the Revit elements and profiles that a CNC export needs for one compound-structure layer
 * of a framing host, and stores them on a FrameLayerM. A caller gets an instance from Create, can
 * chain the setters, and then calls CollectMembers once per layer. CollectMembers always fills the
 * layer parts first. It returns early for CLT output or when the layer has no total frames.
 * Otherwise it runs private collectors in a fixed order, each reading or writing the layer's
 * lists. Many of these catch and ignore exceptions, so a failure stops only that step. Which
 * optional steps run depends on the global Core.SawType.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.ExtensionMethods;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.OpeningsInLayerProfile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Profile.FrameProfileWithOffset;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.MembersCollection
{
    public class LayersMembersCollector
    {
        /// <summary>
        /// Turns the layer's total frames into its member elements for a given material. The
        /// constructor binds it to TotalFrameHelperUtils.GetFrameWoodenNonEmptyMembers.
        /// </summary>
        private Func<Document, List<TotalFrame>, StructuralMaterialType, List<Element>> _totalFrameMembersExtractionFunc;
        /// <summary>
        /// Returns a host layer's parts. CollectMembers calls it with false to fill LayerParts and
        /// with true to fill LayerPartsWithExcluded.
        /// </summary>
        private Func<HostObject, CompoundStructureLayerInfo, bool, List<Part>> _layerPartsExtractor;
        /// <summary>
        /// Builds a connector provider for a given layer. It is used only by
        /// CollectStructuralConnections, which runs it against the document.
        /// </summary>
        private IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> _structuralConnectorCollectorForFrameElementsFactory;
        /// <summary>
        /// Used only by ConcatNailingFreeZones, which is separate from the CollectMembers pipeline.
        /// </summary>
        private SheathingNailingFreeZonesCollector _sheathingNailingFreeZonesCollector;
        private readonly DocumentContainer _docH;
        private HostType _hostType;
        /// <summary>
        /// Wood unless SetMaterial changes it. It is passed to the member and pad extraction.
        /// </summary>
        private StructuralMaterialType _materialType = StructuralMaterialType.Wood;
        /// <summary>
        /// When true, CollectMembers skips the CLT early return and collects frame members anyway.
        /// </summary>
        private bool _onlyParts = false;
        /// <summary>
        /// The constructor is private, so instances come from Create. The default extractors and
        /// collectors are bound here.
        /// </summary>
        private LayersMembersCollector(DocumentContainer docH)
        {
            _docH = docH;
            _totalFrameMembersExtractionFunc = TotalFrameHelperUtils.GetFrameWoodenNonEmptyMembers;
            _layerPartsExtractor = FramingHostUtils.GetLayerParts;
            _structuralConnectorCollectorForFrameElementsFactory = FrameAnalyzerFactoryUtils.CreateStructuralWoodenConnectorsProviderFactory();
            _sheathingNailingFreeZonesCollector = SheathingNailingFreeZonesCollector.Create();
        }

        public static LayersMembersCollector Create(DocumentContainer docH)
        {
            return new LayersMembersCollector(docH);
        }
        /// <summary>
        /// Each setter returns this so calls can be chained after Create.
        /// </summary>
        public LayersMembersCollector SetAnalyzedHostType(HostType hostType)
        {
            _hostType = hostType;
            return this;
        }
        public LayersMembersCollector SetMaterial(StructuralMaterialType materialType)
        {
            _materialType = materialType;
            return this;
        }

        /// <summary>
        /// Passing true makes the CLT check below irrelevant; the layer is then processed like any
        /// other.
        /// </summary>
        public LayersMembersCollector CollectOnlyParts(bool onlyParts)
        {
            _onlyParts = onlyParts;
            return this;
        }

        public FrameLayerM CollectMembers(FramingHost framingHost, FrameLayerM layer, CompoundStructureLayerInfo compoundStructureLayerInfo, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            // Parts are filled before any early return, so every layer handed back carries them.
            layer.LayerParts = _layerPartsExtractor(framingHost.ParentHost, compoundStructureLayerInfo, false);
            layer.LayerPartsWithExcluded = _layerPartsExtractor(framingHost.ParentHost, compoundStructureLayerInfo, true);
            // If any part of the config chain is null, the layer type falls back to the enum's
            // default value, and only the saw type can make this check true.
            if (!_onlyParts && IsCltPanels(frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportLayers ?? default))
            {
                return layer;
            }
            var layerTotalFrames = TotalFrameUtils.GetTotalFramesFromElement(framingHost, compoundStructureLayerInfo);

            // Separately placed top studs are gathered only for the eMedia saw type.
            if (layerTotalFrames.IsNotEmpty() && Core.SawType == CncType.eMedia)
            {
                layer.AddSeparatelyPlacedTopStuds(TotalFrameUtils.GetAllSeparatelyPlacedTopStuds(layerTotalFrames, _docH.Doc));
            }
            // This runs before the empty check, so a non-main layer marked as sheathing in config
            // gets that type even when it has no total frames.
            if (!layer.IsMain && layer.IsSheatingByConfig())
            {
                layer.LayerTypeFromConfig = FrameLayerType.Sheating;
            }
            if (layerTotalFrames.IsEmpty())
            {
                return layer;
            }

            // The exterior flag comes from the first total frame. Its main layer's flag wins when
            // a main layer is present.
            layer.IsExteriorFromCore = layerTotalFrames[0].LayerInfo.IsExteriorFromCore;
            if (layerTotalFrames[0].LayerInfo.MainLayer != null)
            {
                layer.IsExteriorFromCore = layerTotalFrames[0].LayerInfo.MainLayer.IsExteriorFromCore;
            }

            // Replaces LayerElements with the extracted members. Every later step filters or
            // extends this list.
            layer.LayerElements = _totalFrameMembersExtractionFunc(_docH.Doc, layerTotalFrames, _materialType);

            // With no main elements the layer is marked virtual and none of the follow-up
            // collectors run. The sill step below still runs.
            if (layer.LayerMainElements.IsEmpty())
            {
                layer.IsVirtual = true;
            }
            else
            {
                // Drops members whose detail command name is "wis", ignoring case. Members with no
                // command name stay. CollectSills later adds "wis" sill and header beams to
                // LayerOpeningSills instead.
                layer.LayerElements.RemoveAll(x=> x.GetDetailCommandName()?.ToLower() == "wis");
                // Nailing-free zone members are moved out of LayerElements before the collectors
                // below run. Because of that, they receive no frame-config type entry in
                // CollectElementTypesByFrameConfigType.
                layer.LayerNailingFreeZoneElements = layer.LayerElements.FindAll(e => e.IsNailingFreeZoneMember());
                layer.LayerElements.RemoveAll(e=>e.IsNailingFreeZoneMember());
                // The order matters. Linked host elements are added before types are assigned, so
                // they get type entries. Connectors and pads are gathered from the layer before
                // those additions.
                CollectStructuralConnections(layer);
                CollectPads(layer, layerTotalFrames);
                CollectAdditionalLinkedToHostElements(framingHost, layer);
                CollectTopAndBottom(layer, layerTotalFrames);
                CollectElementTypesByFrameConfigType(layer, layerTotalFrames, frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise);
                CollectModules(layer, layerTotalFrames);

                // Siding trim profiles and offset opening profiles are computed only for these
                // four saw types.
                if ((Core.SawType == CncType.eMedia || Core.SawType == CncType.brothersMedia || Core.SawType == CncType.weinmann || Core.SawType == CncType.hundegger))
                {
                    CollectSidingProfilesWithOffsetForTrim(framingHost, layer, layerTotalFrames);
                    // The opening calculator gets the main layer info of the first total frame,
                    // which may be null.
                    CollectOffsettedOpeningProfiles(framingHost, layer, layerTotalFrames[0].LayerInfo.MainLayer);
                }

                // Bricks and glue lines are collected only for the weinmann saw type.
                if (Core.SawType == CncType.weinmann)
                {
                    CollectBricks(layer);
                    if (layerTotalFrames.IsNotEmpty())
                    {
                        layer.AddGlueLines(TotalFrameUtils.GetGlueLines(layerTotalFrames, _docH.Doc));
                    }
                }
            }

            // This runs for virtual and non-virtual layers alike. After collecting, any member
            // that is also a sill or header is removed from LayerElements by UniqueId.
            if (frameAnalyzerConfig?.ExportConfig?.DetailsExportSetup?.ExportSillsDetails ?? false)
            {
                CollectSills(layerTotalFrames, layer);
                if (layer.LayerOpeningSills.IsNotEmpty() && layer.LayerElements.IsNotEmpty())
                {
                    layer.LayerElements.RemoveAll(e => layer.LayerOpeningSills.Any(sill => sill.UniqueId == e.UniqueId));
                }
            }
            
            return layer;
        }

        /// <summary>
        /// Finds members whose name contains "brick", ignoring case, and resolves their family
        /// sub-components through the document container. If any are found, the layer is no longer
        /// treated as sheathing by config.
        /// </summary>
        private void CollectBricks(FrameLayerM layer)
        {
            List<Element> bricks = layer.LayerElements.FindAll(x => x.Name.ToLower().Contains("brick"));
            layer.Bricks = bricks.SelectMany(x => (x as FamilyInstance).GetSubComponentIds())
                .Select(id => _docH.GetElement(id.IntOrLong())).ToList();
            if (layer.Bricks.IsNotEmpty())
            {
                layer.SetIsSheathingByConfig(false);
            }

        }


        /// <summary>
        /// Row beams from each total frame are appended to the layer's lists. Top plates merge so
        /// that a null on either side keeps the other list. For example, null merged with [a,b]
        /// gives [a,b], and then [c] gives [a,b,c].
        /// </summary>
        private void CollectTopAndBottom(FrameLayerM layer, List<TotalFrame> layerTotalFrames)
        {
            layer.LayerTopMostPlates = TotalFrameUtils.GetAllTopMostPlates(_docH.Doc, layerTotalFrames);
            foreach (var tf in layerTotalFrames)
            {
                layer.TopBeamsInRows.AddRange(tf.GetTopProfileBeamsInRows(_docH.Doc));
                layer.BotomBeamsInRows.AddRange(tf.GetBottomProfileBeamsInRows(_docH.Doc));
                var tfTopPlates = tf.GetAllTopPlateBeams(_docH.Doc);
                layer.TopPlates = layer.TopPlates == null || tfTopPlates == null ? (tfTopPlates ?? layer.TopPlates) : layer.TopPlates.Concat(tfTopPlates).ToList();
            }
        }

        /// <summary>
        /// Runs only for siding layers. It adds one offset profile per total frame, and only when
        /// the profile exists and has curves. Profiles added before an exception are kept.
        /// </summary>
        private void CollectSidingProfilesWithOffsetForTrim(FramingHost framingHost, FrameLayerM layer, List<TotalFrame> layerTotalFrames)
        {
            try
            {
                if (layer.IsSidingLayer())
                {
                    foreach (var totalFrame in layerTotalFrames)
                    {
                        ProfileCurveModel profileCurveModel = new SingleFrameProfileWithOffsetsCalculator(totalFrame, framingHost).GetProfileWithOffsets();
                        if (profileCurveModel is not null && profileCurveModel.AllCurves.IsNotEmpty())
                        {
                            layer.AddSidingsTrimWithOffsetProfile(profileCurveModel);
                        }
                        
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
        
        /// <summary>
        /// Runs only for siding layers. Each offset opening profile from the calculator is added to
        /// the layer one by one.
        /// </summary>
        private void CollectOffsettedOpeningProfiles(FramingHost framingHost, FrameLayerM layer, CompoundStructureLayerInfo layerInfoMainLayer)
        {
            try
            {
                if (layer.IsSidingLayer())
                {
                    var offsettedOpeningProfiles = new OpeningInLayerCalculator(framingHost, layerInfoMainLayer).CalculateOffsetedProfiles();
                    if (offsettedOpeningProfiles.IsNotEmpty())
                    {
                        foreach (var profiles in offsettedOpeningProfiles)
                        {
                            layer.AddOffsettedOpeningsProfile(profiles);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Adds one entry per element in LayerElements, keyed by its UniqueId. Unlike most
        /// collectors here, it has no try block, so an exception reaches the caller of
        /// CollectMembers.
        /// </summary>
        private void CollectElementTypesByFrameConfigType(FrameLayerM layer, List<TotalFrame> layerTotalFrames, bool rotated90Clockwise)
        {
            foreach (var element in layer.LayerElements)
            {
                layer.BeamComponentTypesByFrameConfig.Add(element.UniqueId, HelperUtils.DefineTypesByFrameConfigType(layer, element, layerTotalFrames, rotated90Clockwise));
            }
        }

        /// <summary>
        /// Processes each total frame in turn, adding general modules first and then opening
        /// modules.
        /// </summary>
        private void CollectModules(FrameLayerM layer, List<TotalFrame> layerTotalFrames)
        {
            foreach (var tf in layerTotalFrames)
            {
                CollectFrameModules(layer, tf);
                CollectFrameOpeningModules(layer, tf);
            }
        }

        /// <summary>
        /// General modules are created with a null id. Modules with no elements are skipped.
        /// </summary>
        private void CollectFrameModules(FrameLayerM layer, TotalFrame tf)
        {
            try
            {
                var modules = new FrameModulesExporter(tf, _docH.Doc).Export();
                if (!CollectionUtils.IsNullOrEmptyIList(modules))
                {
                    foreach (var module in modules)
                    {
                        var mm = module.GetAllElements();
                        if (!CollectionUtils.IsNullOrEmptyIList(mm))
                        {
                            layer.AddLayerModule(FrameLayerModule.Create(null, mm.Cast<Element>().ToList()));
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Each opening with beams becomes a module keyed by the opening's UID. The opening's
        /// header, header-frame and top-support beams are added to OpeningHeadersForNailing whether
        /// or not that module was added.
        /// </summary>
        private void CollectFrameOpeningModules(FrameLayerM layer, TotalFrame tf)
        {
            try
            {
                if (tf.FrameOpenings.IsNotEmpty())
                {
                    foreach (var frameOpening in tf.FrameOpenings)
                    {
                        var openingModule = frameOpening.GetAllBeams(_docH.Doc);
                        if (openingModule.IsNotEmpty())
                        {
                            layer.AddLayerFrameOpeningModule(FrameLayerModule.Create(frameOpening.UID,
                                openingModule.Cast<Element>().ToList()));
                        }

                        var allBeams = new List<FamilyInstance>();
                        var headers = frameOpening.GetHeaderAndHeaderFrameBeams(_docH.Doc, true);
                        var topSupports = frameOpening.GetTopSupportHeaderBeams(_docH.Doc, true);
                        
                        allBeams.AddRange(headers);
                        allBeams.AddRange(topSupports);
                        layer.OpeningHeadersForNailing.AddRange(allBeams);
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// True for the Cltpro and FrischHolz saw types whatever the layer config says, and
        /// otherwise only when the export layer type is CLTPanel.
        /// </summary>
        private bool IsCltPanels(ExporteLayersType layerType)
        {
            return Core.SawType == CncType.Cltpro || Core.SawType == CncType.FrischHolz || layerType == ExporteLayersType.CLTPanel;
        }

        /// <summary>
        /// Builds a connector provider for this layer and stores what it returns from the document.
        /// On an exception the previous value is left in place.
        /// </summary>
        private void CollectStructuralConnections(FrameLayerM layer)
        {
            try
            {
                var provider = _structuralConnectorCollectorForFrameElementsFactory.Construct(layer);
                layer.LayerStrucutralConnectionElements = provider.Provide(_docH.Doc);
            }
            catch (Exception e)
            {
            }
        }
        
        /// <summary>
        /// Adds structural framing linked to the parent host that is not already in LayerElements,
        /// matching by UniqueId. Cast&lt;FamilyInstance&gt; throws if any current member is not a
        /// family instance, and the catch then ends this step without adding anything.
        /// </summary>
        private void CollectAdditionalLinkedToHostElements(FramingHost framingHost, FrameLayerM layer)
        {
            try
            {
                if (framingHost.ParentHost != null)
                {
                    var knownLinkedElements = layer.LayerElements.Cast<FamilyInstance>().ToList();
                    var wallLinkedElements = FrameAssemblyUtilities.GetLinkedToWall<FamilyInstance>(framingHost.ParentHost, layer.LayerElements, knownLinkedElements, BuiltInCategory.OST_StructuralFraming, false);
                    if (wallLinkedElements.IsNotEmpty())
                    {
                        if (wallLinkedElements.All(x => x is FamilyInstance))
                        {
                            foreach (var le in wallLinkedElements)
                            {
                                if (!layer.LayerElements.Any(e => e.UniqueId == le.UniqueId))
                                {
                                    layer.LayerElements.Add(le);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
        
        /// <summary>
        /// Top pads are set before bottom pads. If the top extraction throws, the bottom pads are
        /// left unchanged.
        /// </summary>
        private void CollectPads(FrameLayerM layer, List<TotalFrame> layerTotalFrames)
        {
            try
            {
                layer.LayerTopPads = TotalFrameHelperUtils.GetFrameTopPadsWoodenNonEmptyMembers(_docH.Doc, layerTotalFrames, _materialType);
                layer.LayerBottomPads = TotalFrameHelperUtils.GetFrameBottomPadsWoodenNonEmptyMembers(_docH.Doc, layerTotalFrames, _materialType);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// The try sits inside the loop, so an exception skips only the rest of that total frame's
        /// openings. For each opening, only sill and header beams whose detail command name is
        /// "wis" are kept, and both go into LayerOpeningSills.
        /// </summary>
        private void CollectSills(List<TotalFrame> layerTotalFrames, FrameLayerM layer)
        {
            foreach (var tf in layerTotalFrames)
            {
                try
                {
                    if (tf.FrameOpenings.IsNotEmpty())
                    {
                        foreach (var frameOpening in tf.FrameOpenings)
                        {
                            var sillBeams = frameOpening.GetSillBeams(_docH.Doc, true);
                            if (sillBeams.IsNotEmpty())
                            {
                                sillBeams.RemoveAll(x => x.GetDetailCommandName()?.ToLower() != "wis");
                                layer.LayerOpeningSills.AddRange(sillBeams);
                            }
                            var headerBeams = frameOpening.GetHeaderBeams(_docH.Doc, true);
                            if (headerBeams.IsNotEmpty())
                            {
                                headerBeams.RemoveAll(x => x.GetDetailCommandName()?.ToLower() != "wis");
                                layer.LayerOpeningSills.AddRange(headerBeams);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                }
            }
        }
        
        /// <summary>
        /// Separate from CollectMembers. It parses each element hosted by the given host that is
        /// recognised as a drill into a cut. Cuts that fail to parse or have zero depth are
        /// dropped. On an exception, the cuts gathered so far are returned.
        /// </summary>
        public List<ICut> CollectCutsByHostElements(Element host)
        {
            var result = new List<ICut>();
            try
            {
                var hostedElements = host.FindElementsHostetByElement(_docH.Doc);
                if (hostedElements.IsNotEmpty())
                {
                    foreach (var element in hostedElements)
                    {
                        if (DrillCutByDetailParser.IsDrillElement(element))
                        {
                            var drillCut = DrillCutByDetailParser.InitializeByDetail(element as FamilyInstance);
                            if (drillCut != null && !drillCut.Depth.IsDoubleEqual(0))
                            {
                                result.Add(drillCut);
                            }
                        }


                    }
                }

            }
            catch (Exception e)
            {
            }

            return result;
        }

        /// <summary>
        /// Hands the whole CNC frame to the sheathing nailing-free zone collector. CollectMembers
        /// does not call this.
        /// </summary>
        public void ConcatNailingFreeZones(ICncFrame cncFrame)
        {
            _sheathingNailingFreeZonesCollector.Collect(cncFrame);
        }
    }
}
