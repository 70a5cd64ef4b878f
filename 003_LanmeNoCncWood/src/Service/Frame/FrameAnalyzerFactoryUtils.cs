/*
 * Assembles, from a host type and a CNC machine type, the objects that a timber frame export
 * needs. CreateFrameDataProvider picks where frame data comes from, CreateFrameFactory picks how
 * that data becomes frame structures, CreateHostFrameAnalyzer picks a builder that wires layer
 * analyzers, cut parsers and boundary calculators into a new CncHostFrameAnalyzer, and
 * CreateHostBoundingPlanesProvider picks how frame bounding planes are computed. Several choices
 * read the static Core.SawType and Core.Material settings rather than arguments, so the result
 * depends on those values at call time. Inside a builder, one beam analyzer or boundary calculator
 * instance is often handed to several layer analyzers.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations;
using LanmeNo.CncWood.Service.DataService;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using LanmeNo.CncWood.Service.Frame.CncFrameCreator;
using LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;
using LanmeNo.CncWood.Service.Frame.CncFrameDataProvider.Implementations;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Utilities;
using System;
using LanmeNo.CncWood.BuisnessLogic.Frame;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.Revit.Extentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.HelperClasses;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;
using Autodesk.Revit.DB.Structure;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.BimCore.Filtering.SelectionFilters;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.LayerBoundary;
using LanmeNo.CncWood.BuisnessLogic.Frame.MembersCollection;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;
using System.Linq;
using LanmeNo.ElementUtils.PartUtilities;

namespace LanmeNo.CncWood.Service.Frame
{
    /// <summary>
    /// Has no fields; the machine type and material that drive several choices come from the static
    /// Core settings, so calls made under different Core values give different object graphs.
    /// </summary>
    public static class FrameAnalyzerFactoryUtils
    {
        #region ICncFrameDataProvider  Factory

        /// <summary>
        /// Chooses the frame data source from the host type. allFrames matters only for Truss and
        /// for host types that reach the default branch, where it picks the provider over all
        /// frames instead of the other provider.
        /// </summary>
        public static ICncFrameDataProvider<T> CreateFrameDataProvider<T>(DocumentContainer docH,
                            Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType,
                            bool allFrames)
        {
            // Every branch casts with `as`, so the result is null when the chosen provider does
            // not implement ICncFrameDataProvider<T> for the T the caller asked for; T must match
            // what the host type produces.
            ICncFrameDataProvider<T> frameDataProvider = null;

            switch (hostType)
            {
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.StructuralFraming:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Beam:
                    // Beam hosts are narrowed to the material held in Core.Material when this line
                    // runs.
                    frameDataProvider = new SelectedBeamDataProvider(Core.Material) as ICncFrameDataProvider<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.StructuralPanel:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Part:
                    frameDataProvider = new SelectedPartDataProvider() as ICncFrameDataProvider<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.FourD:
                    // FourD is the only branch that hands the document container to its provider.
                    frameDataProvider = new SelectedHostPartsDataProvider(docH) as ICncFrameDataProvider<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Truss:
                    // Example: Truss with allFrames true gives AllTrussDataProvider; with false it
                    // gives TrussDataProvider.
                    frameDataProvider = allFrames ? new AllTrussDataProvider() as ICncFrameDataProvider<T> : new TrussDataProvider() as ICncFrameDataProvider<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Schedule:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.BeamSchedule:
                    // Schedule rows are kept only for the structural framing and speciality
                    // equipment categories, the material in Core.Material and elements whose
                    // volume is non-zero.
                    frameDataProvider = new ScheduleViewDataProvider(new BeamSelectionFilter(new List<BuiltInCategory>() { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_SpecialityEquipment },
                        Core.Material, x => x.IsNonZeroVolume())) as ICncFrameDataProvider<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.SchedulePanel:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.PartSchedule:
                    // Panel and part schedules reuse the filter SelectedPartDataProvider builds
                    // for parts, wrapped in SelectionFilterWithIFilter before it reaches the
                    // schedule provider.
                    frameDataProvider = new ScheduleViewDataProvider(
                        new SelectionFilterWithIFilter(SelectedPartDataProvider.ConstructSelectionFilter(docH, false))) as ICncFrameDataProvider<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.ScheduleSingleWall:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.ScheduleSingleFloor:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.ScheduleSingleRoof:
                    // The three single-host schedule types here and the two template schedule
                    // types below all receive a FramesFromScheduleDataProvider.
                    frameDataProvider = new FramesFromScheduleDataProvider() as ICncFrameDataProvider<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.HSBIWTemplateSchedule:
                    frameDataProvider = new FramesFromScheduleDataProvider() as ICncFrameDataProvider<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.HSBTWIWTemplateSchedule:
                    frameDataProvider = new FramesFromScheduleDataProvider() as ICncFrameDataProvider<T>;
                    break;

                default:
                    // Every host type not named above, such as Wall, Floor, Roof or ElementsList,
                    // lands here.
                    frameDataProvider = allFrames ? new AllFrameDataProvider() as ICncFrameDataProvider<T> :
                        new WallAndFrameMultiPanelSelect() as ICncFrameDataProvider<T>;
                    break;
            }

            return frameDataProvider;
        }

        #endregion ICncFrameDataProvider<FrameStructure> Factory

        #region ICncFrameFactory Factory

        /// <summary>
        /// Chooses the object that turns provider data into frame structures. It has no allFrames
        /// flag, and FourD and the single-host schedule types fall into the layered default branch
        /// here rather than getting their own providers as in CreateFrameDataProvider.
        /// </summary>
        public static ICncFrameStructureFactory<T> CreateFrameFactory<T>(DocumentContainer docH,
            Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType)
        {
            // As in CreateFrameDataProvider, each `as` cast yields null when the created factory
            // does not implement ICncFrameStructureFactory<T> for the requested T.
            ICncFrameStructureFactory<T> cncFrameFactory = null;

            // Built once before the switch from Core.SawType; only the Truss and schedule branches
            // pass it on.
            IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> connectorsValueProviderFactory = CreateStructuralWoodenConnectorsProviderFactory();

            switch (hostType)
            {
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.StructuralFraming:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Beam:
                    {
                        // The check reads Core.SawType, not a parameter: Weinmann FML and Wup get
                        // the XYZ-based frame vectors provider, every other machine type gets
                        // FrameVectorsProviderForSelectedBeam.
                        if (Core.SawType == CncType.WeinmannFmlReader || Core.SawType == CncType.WupSaw)
                        {
                            cncFrameFactory = new SelectedBeamsFrameProvider(docH,
                            new FrameVectorsProviderForSelectedBeamByXYZBase(), hostType) as ICncFrameStructureFactory<T>;
                        }
                        else
                        {
                            cncFrameFactory = new SelectedBeamsFrameProvider(docH,
                            new FrameVectorsProviderForSelectedBeam(), hostType) as ICncFrameStructureFactory<T>;
                        }

                        break;
                    }
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.StructuralPanel:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Part:

                    cncFrameFactory = new SelectedPartFrameProvider(docH, hostType) as ICncFrameStructureFactory<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Truss:
                    cncFrameFactory = new TrussCncFrameProvider(docH, connectorsValueProviderFactory, hostType) as ICncFrameStructureFactory<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Schedule:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.BeamSchedule:
                    {
                        // The three filters are combined with AND, so an element must be in one of
                        // the two categories, have non-zero volume and carry the Core.Material
                        // material, matching the BeamSelectionFilter used for the same host types
                        // in CreateFrameDataProvider.
                        ICompositionFilter<Element> curveBasedFilter = new CompositeElementAndFilter<Element>();
                        curveBasedFilter.Filters.Add(new ElementsCategoryFilter(new List<long>() { (long)BuiltInCategory.OST_StructuralFraming, (long)BuiltInCategory.OST_SpecialityEquipment }));
                        curveBasedFilter.Filters.Add(new IsNonZeroVolumeFilter());
                        curveBasedFilter.Filters.Add(new FamilyInstanceStructuralMaterialFilter(new List<StructuralMaterialType>() { Core.Material }));
                        cncFrameFactory = new ScheduleViewCncFrameProvider(docH, new ScheduleElementsProvider(docH), curveBasedFilter, connectorsValueProviderFactory, hostType) as ICncFrameStructureFactory<T>;
                        break;
                    }
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.SchedulePanel:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.PartSchedule:
                    // Uses the same part filter as the panel schedule branch of
                    // CreateFrameDataProvider, but passes it unwrapped.
                    cncFrameFactory = new ScheduleViewCncFrameProvider(docH, new ScheduleElementsProvider(docH), SelectedPartDataProvider.ConstructSelectionFilter(docH, false),
                                                                        connectorsValueProviderFactory, hostType) as ICncFrameStructureFactory<T>;
                    break;

                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.ElementsList:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.FourD:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Floor:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Roof:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.HSBIWTemplateSchedule:
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.HSBTWIWTemplateSchedule:
                default:
                    {
                        // The builder calls set the analysed host type, restrict collection to
                        // parts only for FourD, and apply Core.Material. Example: Wall calls
                        // CollectOnlyParts(false), FourD calls CollectOnlyParts(true).
                        LayersMembersCollector layersMembersCollector = LayersMembersCollector.Create(docH)
                            .SetAnalyzedHostType(hostType)
                            .CollectOnlyParts(hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.FourD)
                            .SetMaterial(Core.Material);

                        // The inner frame factory gets the same docH and host type that configured
                        // the collector, so host handling stays consistent between collection and
                        // frame creation.
                        cncFrameFactory = new CncFrameCreatorByHost(docH, CncFrameFactory.Create(docH, layersMembersCollector, hostType)
                            ) as ICncFrameStructureFactory<T>;
                        break;
                    }
            }

            return cncFrameFactory;
        }

        #endregion ICncFrameFactory Factory

        #region StructuralWoodenConnectorFastners

        /// <summary>
        /// Picks how structural connectors are gathered per frame layer, based on Core.SawType. It
        /// starts from EmptyElementsProviderFactory, so machine types named in neither test, such
        /// as RandekMpr, RandekRCS03, Cdt4, YawaWoodVision, CNCBVX, LignaCeec2018 or BVirtual, keep
        /// that factory.
        /// </summary>
        public static IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> CreateStructuralWoodenConnectorsProviderFactory()
        {
            IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> connectorsValueProviderFactory = new EmptyElementsProviderFactory();

            if (Core.SawType == CncType.HundeggerMpr || Core.SawType == CncType.HOMAG || Core.SawType == CncType.BiesseBtl ||
                Core.SawType == CncType.LignaCeec || Core.SawType == CncType.SoftPlanIdf || Core.SawType == CncType.EasyFrameSofistikDxf ||
                Core.SawType == CncType.HOMAG || Core.SawType == CncType.EasyFrameCsvReader ||
                Core.SawType == CncType.HundeggerSC1 || Core.SawType == CncType.HundeggerBvx || Core.SawType == CncType.HundeggerBvx2 ||
                Core.SawType == CncType.Btlx || Core.SawType == CncType.HundeggerBTL || Core.SawType == CncType.HundeggerBTL2 ||
                Core.SawType == CncType.Spida || Core.SawType == CncType.EasyFrame || Core.SawType == CncType.EasyFrameFullMachineData)
            {
                // All machine types in the long list share this general connector factory.
                connectorsValueProviderFactory = new StructuralConnectionsForFrameLayerProviderFactory();
            }
            else if (Core.SawType == CncType.WeinmannFmlReader || Core.SawType == CncType.WupSaw)
            {
                // Weinmann FML and Wup get their own connector factory, in line with their
                // separate branches elsewhere in this class.
                connectorsValueProviderFactory = new StructuralConnectionsForFrameLayerProviderWupFactory();
            }

            return connectorsValueProviderFactory;
        }

        #endregion StructuralWoodenConnectorFastners

        #region ICncHostFrameAnalyzer Factory

        /// <summary>
        /// Picks the builder by machine type; several machine types share one builder, and an
        /// unlisted type throws. The sawType argument decides the builder, while the BTLX and
        /// EasyFrame builders pass Core.SawType to their cut parsers, so the two values are
        /// expected to agree.
        /// </summary>
        public static ICncHostFrameAnalyzer CreateHostFrameAnalyzer(
            CncType sawType,
            DocumentContainer docH,
            Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            switch (sawType)
            {
                case CncType.HundeggerMpr:
                case CncType.HundeggerSC1:
                    return CreateHundeggerLayeredFrameAnalyzer(docH, hostType, frameAnalyzerConfig, setFramesCountStatus);

                case CncType.HOMAG:
                case CncType.CNCBVX:
                case CncType.HundeggerBvx:
                case CncType.HundeggerBvx2:
                    // The BVX group is the only one whose builder receives the machine type as an
                    // argument.
                    return CreateBvx2LayeredFrameAnalyzer(docH, hostType, frameAnalyzerConfig, setFramesCountStatus, sawType);

                case CncType.BiesseBtl:
                case CncType.LignaCeec:
                case CncType.LignaCeec2018:
                case CncType.Btlx:
                case CncType.HundeggerBTL:
                case CncType.HundeggerBTL2:
                case CncType.Spida:
                    return CreateBTLXLayeredFrameAnalyzer(docH, hostType, frameAnalyzerConfig, setFramesCountStatus);

                case CncType.RandekMpr:
                case CncType.RandekRCS03:
                    return CreateRandekFrameAnalyzer(docH, hostType, frameAnalyzerConfig, setFramesCountStatus);

                case CncType.WeinmannFmlReader:
                case CncType.WupSaw:
                    return CreateWupLayeredFrameAnalyzer(docH, hostType, frameAnalyzerConfig, setFramesCountStatus);

                case CncType.YawaWoodVision:
                case CncType.Cdt4:
                    return CreateCdt4LayeredFrameAnalyzer(docH, hostType, frameAnalyzerConfig, setFramesCountStatus);

                case CncType.SoftPlanIdf:
                case CncType.EasyFrameSofistikDxf:
                case CncType.EasyFrameCsvReader:
                case CncType.EasyFrame:
                case CncType.EasyFrameFullMachineData:
                    return CreateEasyFrameLayeredFrameAnalyzer(docH, hostType, frameAnalyzerConfig, setFramesCountStatus);

                case CncType.BVirtual:
                    {
                        // BVirtual takes the complete BTLX analyzer and then swaps two parts of
                        // its beam analyzer: the start plane becomes the right plane instead of
                        // the left, and beams are parsed in regard of the frame, as in the Wup
                        // builder.
                        var btlAnalyzer = CreateBTLXLayeredFrameAnalyzer(docH, hostType, frameAnalyzerConfig, setFramesCountStatus);
                        // Depends on the provider returned here being an IBeamsOperationsAnalyzer,
                        // because the two setters below are called on it directly.
                        var layerBeamsAnalyzer = btlAnalyzer.FramingLayerAnalyzer.GetParsedBeamsWithCutsProvider() as IBeamsOperationsAnalyzer;
                        layerBeamsAnalyzer = layerBeamsAnalyzer.SetStartPlaneFunc(BoundingPlanes.SetStartPlaneAsRight);
                        layerBeamsAnalyzer = layerBeamsAnalyzer.SetBeamParserProvider(new BeamParserProviderByMemberInRegardOfFrame(docH));
                        // The values returned by the setters are written back into the framing
                        // layer analyzer, so it holds the adjusted object whether the setters
                        // change it in place or return another instance.
                        btlAnalyzer.FramingLayerAnalyzer.SetParsedBeamsWithCutsProvider(layerBeamsAnalyzer);
                        return btlAnalyzer;
                    }
                default:
                    // Any machine type not listed above, including values added to CncType later,
                    // ends here.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Builds the Hundegger MPR and SC1 analyzer in one object initializer: LayerSorterVoid,
        /// beams parsed with host frame vectors and the right plane as start plane,
        /// PanelLayerAnalyzerVoid for sheathing, and no CLT or brick analyzer.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateHundeggerLayeredFrameAnalyzer(
            DocumentContainer docH, Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType, FrameAnalyzerConfiguration frameAnalyzerConfig,
            bool setFramesCountStatus)
        {
            // Reads frameAnalyzerConfig.ExportConfig.FrameElementsConfig without null checks, so
            // the configuration and both nested objects must be set. CleanCutParserHundegger
            // receives true for any FlatLongitudinalCutCommand other than SawCut and false for
            // SawCut.
            CncHostFrameAnalyzer hostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus,
                                        LayerBoundaryCalculatorBase.GetLayerBoundaryCalculator(hostType, false))
            {
#pragma warning disable 618
                ParsedFrameProvider = new ParsedHostProvider(),
#pragma warning restore 618
                LayerSorter = new LayerSorterVoid() { DocH = docH },
                FramingLayerAnalyzer = new BeamsLayerAnalyzer(docH, new BeamsOperationsAnalyzer(docH, frameAnalyzerConfig,
                new BeamParserProviderByMemberWithHostFrameVectors(docH, frameAnalyzerConfig),
                new CutsPrecollector(docH,false), new MarkingInfoCollectorByBoundaryPlanes(docH),
                new CutsByDetailOnBeamEndsCollector(), new CutByDetailsOnBeamCollector(), new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                new MarkingInfoCollectorByHostedDetailItem(), new BeamBoundaryPointsCalculatorByFrame(),
                HundeggerCutsParserNew.CreateHundeggerCutsParser(docH, new CleanCutParserHundegger(frameAnalyzerConfig.ExportConfig.FrameElementsConfig.FlatLongitudinalCutCommand != FlatLongitudinalCutType.SawCut)),
                new ParsedBeamCutsFactory(),
                BoundingPlanes.SetStartPlaneAsRight, new CuttingDetailFacesParserByDetailDelete(docH))),
                SheathingLayerAnalyzer = new PanelLayerAnalyzerVoid()
                { DocH = docH, BoundaryPointsCalculator = new PanelBoundaryPointsCalculatorByFrame() }
            };

            return hostFrameAnalyzer;
        }

        /// <summary>
        /// Builds the HOMAG and BVX analyzer: beams like the Hundegger builder but with the BVX2
        /// clean cut parser, plus a profile-aware sheathing analyzer and a CLT analyzer that reuses
        /// the beam analyzer.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateBvx2LayeredFrameAnalyzer(
            DocumentContainer docH, Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType, FrameAnalyzerConfiguration frameAnalyzerConfig,
            bool setFramesCountStatus, CncType cncType)
        {
            CncHostFrameAnalyzer hostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus,
                   LayerBoundaryCalculatorBase.GetLayerBoundaryCalculator(hostType, false))
            {
#pragma warning disable 618
                ParsedFrameProvider = new ParsedHostProvider()
#pragma warning restore 618
            };

            hostFrameAnalyzer.LayerSorter = new LayerSorterVoid() { DocH = docH };

            // Kept in a variable because the CLT analyzer below receives this same instance; beams
            // here start from the right plane.
            var beamOprAnalyzer = new BeamsOperationsAnalyzer(docH, frameAnalyzerConfig,
                    new BeamParserProviderByMemberWithHostFrameVectors(docH, frameAnalyzerConfig),
                    new CutsPrecollector(docH,false), new MarkingInfoCollectorByBoundaryPlanes(docH),
                    new CutsByDetailOnBeamEndsCollector(), new CutByDetailsOnBeamCollector(), new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                    new MarkingInfoCollectorByHostedDetailItem(),
                    new BeamBoundaryPointsCalculatorByFrame(),
                    HundeggerCutsParserNew.CreateHundeggerCutsParser(docH, new CleanCutParserBvx2()),
                    new ParsedBeamCutsFactory(),
                    BoundingPlanes.SetStartPlaneAsRight, new CuttingDetailFacesParserByDetailDelete(docH));
            hostFrameAnalyzer.FramingLayerAnalyzer = new BeamsLayerAnalyzer(docH,
                    beamOprAnalyzer);

            // One calculator instance serves both the sheathing analyzer and the CLT sheet
            // analyzer, so both compute panel boundary points from the same BTLx bounding planes
            // provider.
            var parsedBoundaryPointsCalculatorFrame = new PanelBoundaryPointsCalculatorByFrameBTL(docH,
                                                            new PointByFrameBoundigPlanesProviderBTLx(docH));
            // PanelLayerAnalyzer.Create returns a builder; the two Set calls attach the boundary
            // points calculator and the sheathing profile analyzer.
            hostFrameAnalyzer.SheathingLayerAnalyzer = PanelLayerAnalyzer.Create(docH)
                                                .Set(parsedBoundaryPointsCalculatorFrame)
                                                .Set(SheathingLayerProfileAnalyzer.Create(docH));

            // CLT sheets start from the left plane while beams in this builder start from the
            // right. They use a precollector created with true where beams use false, a
            // CLT-specific clean cut parser and a position vectors calculator that applies a
            // transform.
            hostFrameAnalyzer.CltAnalyzer = new CltLayerAnalyzer(docH, beamOprAnalyzer,
                                        new SheatsOperationsAnalyzer(docH, frameAnalyzerConfig,
                                                    new PartParserProvider(docH, BoundingPlanes.SetStartPlaneAsLeft, new CutsPrecollector(docH,true),
                                                                         HundeggerCutsParserNew.CreateHundeggerCutsParser(docH, new CleanCutParserBvxClt()
                                                                            ), new PositionVectorsAppliedTransformCalculatorXYZ())
                                                                          , parsedBoundaryPointsCalculatorFrame));

            return hostFrameAnalyzer;
        }

        /// <summary>
        /// Builds the Randek MPR and RCS03 analyzer: the RCS operations analyzer with the RCS cuts
        /// parser, BTLX-style beam boundary points, the left plane as start plane, and
        /// PanelLayerAnalyzerVoid for sheathing.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateRandekFrameAnalyzer(DocumentContainer docH,
                                    Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType,
                                    FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            CncHostFrameAnalyzer hostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus,
                        LayerBoundaryCalculatorBase.GetLayerBoundaryCalculator(hostType, false))
            {
#pragma warning disable 618
                ParsedFrameProvider = new ParsedHostProvider()
#pragma warning restore 618
            };

            hostFrameAnalyzer.LayerSorter = new LayerSorterVoid() { DocH = docH };

            var verticalBoundingFacesProvider = new BoundingFacesParserProviderFactory(docH).Provide();
            var positionVectorsCalculator = new PositionVectorsCalculatorProviderFactory().Provide();

            var beamProvider = new BeamParserProviderByMemberWithHostFrameVectors(docH, frameAnalyzerConfig);
            // Differs from the shared argument order: the slot the other builders fill with
            // MarkingInfoCollectorByHostedDetailItem gets a second
            // MarkingInfoCollectorByBoundaryPlanes, and no detail faces parser follows the start
            // plane function.
            var analyzer = new BeamsOperationsAnalyzerRcs(docH, frameAnalyzerConfig, beamProvider,
                        new CutsPrecollector(docH,false), new MarkingInfoCollectorByBoundaryPlanes(docH),
                        new CutsByDetailOnBeamEndsCollector(), new CutByDetailsOnBeamCollector(),
                        new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                        new MarkingInfoCollectorByBoundaryPlanes(docH), new BeamBoundaryPointsCalculatorByFrameBTLX(new PointByFrameBoundigPlanesProviderBTLx(docH)),
                        RCSCutsParserNew.CreateRCSCutsParser(docH), new ParsedBeamCutsFactory(), BoundingPlanes.SetStartPlaneAsLeft
            );
            hostFrameAnalyzer.FramingLayerAnalyzer = new BeamsLayerAnalyzer(docH, analyzer);
            hostFrameAnalyzer.SheathingLayerAnalyzer = new PanelLayerAnalyzerVoid()
            { DocH = docH, BoundaryPointsCalculator = new PanelBoundaryPointsCalculatorByFrame() };

            return hostFrameAnalyzer;
        }

        /// <summary>
        /// Builds the analyzer for BTL, BTLX, Ligna and Spida machines, and the base that BVirtual
        /// adjusts. It is the only builder that adds a sheathing nester and a brick layer analyzer,
        /// and the only one that derives the layer boundary flag from configuration.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateBTLXLayeredFrameAnalyzer(
            DocumentContainer docH,
            Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            // The flag is true only when composite layers are exported and either layer outlines
            // are exported or layer dimensions are calculated by elements. Example:
            // ExportCompositeLayers true, ExportOutlinesForLayers false,
            // CalculateLayerDimensionsBy Elements gives true; with ExportCompositeLayers false it
            // is false whatever the rest is.
            CncHostFrameAnalyzer hostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus,
                   LayerBoundaryCalculatorBase.GetLayerBoundaryCalculator(hostType,
                                            frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportCompositeLayers &&
                                            (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportOutlinesForLayers
                                            || frameAnalyzerConfig.ExportConfig.FrameElementsConfig.CalculateLayerDimensionsBy == CalculateDimensionsBy.Elements)))
            {
#pragma warning disable 618
                ParsedFrameProvider = new ParsedHostProvider()
#pragma warning restore 618
            };

            // LayerSorterPliPlaBTL is also used by the EasyFrame builder; the other builders use
            // different sorters.
            hostFrameAnalyzer.LayerSorter = new LayerSorterPliPlaBTL() { DocH = docH };
            hostFrameAnalyzer.SheathingNester = new SheathingNester(frameAnalyzerConfig);


            // The default beam parser applies the rotated-180 right adjuster in all three adjuster
            // positions.
            var beamProvider = new BeamParserProviderByMemberWithHostFrameVectors(docH, frameAnalyzerConfig,
                new BeamPositionVectorsByFrameRightAdjusterRotated180(), new BeamPositionVectorsByFrameRightAdjusterRotated180(), new BeamPositionVectorsByFrameRightAdjusterRotated180());
            // Falls back to the unadjusted parser only when ExportAdjustedByFrame is explicitly
            // false. Example: a null configuration gives null ?? true, which is true, so !true is
            // false and the rotated parser stays.
            if (!(frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportAdjustedByFrame ?? true))
            {
                beamProvider = new BeamParserProviderByMemberWithHostFrameVectors(docH, frameAnalyzerConfig);
            }

            // This single analyzer feeds the framing, brick and CLT analyzers below. Its cuts
            // parser is built for Core.SawType, not for the sawType passed to
            // CreateHostFrameAnalyzer.
            var analyzer = new BeamsOperationsAnalyzer(docH, frameAnalyzerConfig, beamProvider,
                        new CutsPrecollector(docH,false), new MarkingInfoCollectorByBoundaryPlanes(docH),
                        new CutsByDetailOnBeamEndsCollector(), new CutByDetailsOnBeamCollector(), new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                        new MarkingInfoCollectorByHostedDetailItem(), new BeamBoundaryPointsCalculatorByFrameBTLX(new PointByFrameBoundigPlanesProviderBTLx(docH)),
                        BTLXCutsParserNew.CreateBTLXCutsParser(docH, Core.SawType), new ParsedBeamCutsFactory(),
                        BoundingPlanes.SetStartPlaneAsLeft, new CuttingDetailFacesParserByDetailDelete(docH)
            );
            hostFrameAnalyzer.FramingLayerAnalyzer = new BeamsLayerAnalyzer(docH, analyzer);
            // The brick layer analyzer shares the framing layer's beam analyzer instance instead
            // of getting its own.
            hostFrameAnalyzer.BrickLayerAnalyzer = new BrickLayerAnalyzer(docH, frameAnalyzerConfig, analyzer);

            // Shared by the sheathing analyzer and the CLT sheet analyzer below, as in the BVX
            // builder.
            var parsedBoundaryPointsCalculatorFrame = new PanelBoundaryPointsCalculatorByFrameBTL(docH,
                                                        new PointByFrameBoundigPlanesProviderBTLx(docH));

            hostFrameAnalyzer.SheathingLayerAnalyzer = PanelLayerAnalyzer.Create(docH)
                                                .Set(parsedBoundaryPointsCalculatorFrame)
                                                .Set(SheathingLayerProfileAnalyzer.Create(docH));


            // CLT sheets use the BTLX sheet cuts parser and a precollector created with false,
            // unlike the BVX builder's true, and pass null for the position vectors argument.
            hostFrameAnalyzer.CltAnalyzer = new CltLayerAnalyzer(docH, analyzer,
                                        new SheatsOperationsAnalyzer(docH, frameAnalyzerConfig,
                                                    new PartParserProvider(docH, BoundingPlanes.SetStartPlaneAsLeft, new CutsPrecollector(docH,false),
                                                    BTLXCutsParserNew.CreateBTLXCutsParserForSheats(docH, Core.SawType), null)
                                                    , parsedBoundaryPointsCalculatorFrame));
            return hostFrameAnalyzer;
        }

        /// <summary>
        /// Builds the analyzer for the SoftPlan and EasyFrame family. It mirrors the BTLX builder
        /// but uses the one-argument layer boundary overload, always applies the rotated adjusters,
        /// and adds no sheathing nester or brick analyzer.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateEasyFrameLayeredFrameAnalyzer(
            DocumentContainer docH,
            Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            CncHostFrameAnalyzer hostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus,
                   LayerBoundaryCalculatorBase.GetLayerBoundaryCalculator(hostType))
            {
#pragma warning disable 618
                ParsedFrameProvider = new ParsedHostProvider()
#pragma warning restore 618
            };

            hostFrameAnalyzer.LayerSorter = new LayerSorterPliPlaBTL() { DocH = docH };

            // The rotated-180 adjusters are applied regardless of ExportAdjustedByFrame, which
            // only the BTLX builder checks.
            var analyzer = new BeamsOperationsAnalyzer(docH, frameAnalyzerConfig,
                        new BeamParserProviderByMemberWithHostFrameVectors(docH, frameAnalyzerConfig,
                    new BeamPositionVectorsByFrameRightAdjusterRotated180(), new BeamPositionVectorsByFrameRightAdjusterRotated180(), new BeamPositionVectorsByFrameRightAdjusterRotated180()),
                        new CutsPrecollector(docH,false), new MarkingInfoCollectorByBoundaryPlanes(docH),
                        new CutsByDetailOnBeamEndsCollector(), new CutByDetailsOnBeamCollector(), new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                        new MarkingInfoCollectorByHostedDetailItem(), new BeamBoundaryPointsCalculatorByFrameBTLX(new PointByFrameBoundigPlanesProviderBTLx(docH)),
                        BTLXCutsParserNew.CreateBTLXCutsParser(docH, Core.SawType), new ParsedBeamCutsFactory(),
                        BoundingPlanes.SetStartPlaneAsLeft, new CuttingDetailFacesParserByDetailDelete(docH)
            );
            hostFrameAnalyzer.FramingLayerAnalyzer = new BeamsLayerAnalyzer(docH, analyzer);

            var parsedBoundaryPointsCalculatorFrame = new PanelBoundaryPointsCalculatorByFrameBTL(docH,
                                                        new PointByFrameBoundigPlanesProviderBTLx(docH));

            hostFrameAnalyzer.SheathingLayerAnalyzer = PanelLayerAnalyzer.Create(docH)
                                                .Set(parsedBoundaryPointsCalculatorFrame)
                                                .Set(SheathingLayerProfileAnalyzer.Create(docH));


            // CLT sheets are parsed exactly as in the BTLX builder, reusing the beam analyzer and
            // the shared panel boundary calculator.
            hostFrameAnalyzer.CltAnalyzer = new CltLayerAnalyzer(docH, analyzer,
                                        new SheatsOperationsAnalyzer(docH, frameAnalyzerConfig,
                                                    new PartParserProvider(docH, BoundingPlanes.SetStartPlaneAsLeft, new CutsPrecollector(docH,false),
                                                   BTLXCutsParserNew.CreateBTLXCutsParserForSheats(docH, Core.SawType), null), parsedBoundaryPointsCalculatorFrame));
            return hostFrameAnalyzer;
        }

        /// <summary>
        /// Builds the Weinmann FML and Wup analyzer: numbered layer sorting, boundary points chosen
        /// by host type, no detail cut collectors, and an extra analyzer for panels that carry cuts
        /// inside a layer.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateWupLayeredFrameAnalyzer(
            DocumentContainer docH,
            Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType,
            FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            CncHostFrameAnalyzer hostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus,
                   LayerBoundaryCalculatorBase.GetLayerBoundaryCalculator(hostType))
            {
#pragma warning disable 618
                ParsedFrameProvider = new ParsedHostProvider()
#pragma warning restore 618
            };

            // Starting numbers fall back to 1 when the configuration or a nested object is null.
            // Example: InteriorLayersStartinNr 5 gives interior numbering from 5; with no
            // configuration both sides start at 1.
            hostFrameAnalyzer.LayerSorter = new LayerSorterPliPlaWithStartingNumber() { DocH = docH,
                                                StartingNrInterior = frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.InteriorLayersStartinNr ?? 1,
                                                StartingNrExterior = frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExteriorLayersStartinNr ?? 1 };

            // The same calculator instance goes to the beam analyzer and to the sheet analyzer
            // below, so beams and panels get boundary points the same way.
            IParsedElementBoundaryPointsCalculatorByFrame boundaryPointsCalculator = GetBoundaryPointsCalculatorByHostType(hostType);

            // Beams are parsed in regard of the frame with the Wup default cut parsers, and the
            // two detail cut collector slots are passed as null, unlike in the other builders.
            var analyzer = new BeamsOperationsAnalyzer(docH, frameAnalyzerConfig,
                   new BeamParserProviderByMemberInRegardOfFrame(docH),
                   new CutsPrecollector(docH,false), new MarkingInfoCollectorByBoundaryPlanes(docH),
                   null, null, new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                   new MarkingInfoCollectorByHostedDetailItem(), boundaryPointsCalculator,
                   WupCutsParserNew.CreateWupCutsParser(WupCutsParserNew.GetDefaultCutParsers(docH)), new ParsedBeamCutsFactory(),
                   BoundingPlanes.SetStartPlaneAsLeft, new CuttingDetailFacesParserByDetailDelete(docH)
            );
            hostFrameAnalyzer.FramingLayerAnalyzer = new BeamsLayerAnalyzer(docH, analyzer);
            hostFrameAnalyzer.SheathingLayerAnalyzer = PanelLayerAnalyzer.Create(docH)
                                                .Set(new PanelBoundaryPointsCalculatorByFrame())
                                                .Set(SheathingLayerProfileAnalyzer.Create(docH));

            // The sheet parser uses a precollector created with true with drill line extraction
            // switched on, the Mob2 optimization panel cut parsers, and null for the position
            // vectors argument.
            var sheetPartParser = new PartParserProvider(docH, BoundingPlanes.SetStartPlaneAsLeft,
                                                         new CutsPrecollector(docH, true) { IncludeLinesOnPossibleDrillsExtraction = true },
                                                         WupCutsParserNew.CreateWupCutsParser(WupCutsParserNew.GetMob2OptimizationPanelCutParsers(docH)), null);

            // The Wup position adjuster is attached after construction and before the parser is
            // handed to the sheet analyzer.
            sheetPartParser.SetPositionVectorsAdjuster(PartPositionVectorsAdjusterWUP.Create());
            // Assigned to PanelsForCutsInsideLayerAnalyzer rather than CltAnalyzer, with null in
            // the beam analyzer slot; no other builder here sets this property.
            hostFrameAnalyzer.PanelsForCutsInsideLayerAnalyzer = new CltLayerAnalyzer(docH, null,
                                        new SheatsOperationsAnalyzer(docH, frameAnalyzerConfig,
                                                    sheetPartParser, boundaryPointsCalculator));
            return hostFrameAnalyzer;
        }

        /// <summary>
        /// Schedule-driven and beam-driven host types get the schedule calculator; everything else
        /// is measured against the frame. Example: Beam or PartSchedule gives
        /// BeamBoundaryPointsCalculatorForSchedule, Wall or Truss gives
        /// BeamBoundaryPointsCalculatorByFrame.
        /// </summary>
        private static IParsedElementBoundaryPointsCalculatorByFrame GetBoundaryPointsCalculatorByHostType(Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType)
        {
            if (hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.BeamSchedule
                || hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.PartSchedule
                || hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Beam
                || hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.StructuralFraming
                || hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Schedule
                || hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.SchedulePanel)
            {
                return new BeamBoundaryPointsCalculatorForSchedule();
            }
            else
            {
                return new BeamBoundaryPointsCalculatorByFrame();
            }
        }

        /// <summary>
        /// Builds the YawaWoodVision and Cdt4 analyzer: LayerSorterPliPla with optional host
        /// numbering, a sills analyzer, beams starting from the left plane, and a profile-aware
        /// sheathing analyzer with no CLT analyzer.
        /// </summary>
        private static ICncHostFrameAnalyzer CreateCdt4LayeredFrameAnalyzer(
         DocumentContainer docH,
         Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType,
         FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            CncHostFrameAnalyzer hostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus,
                 LayerBoundaryCalculatorBase.GetLayerBoundaryCalculator(hostType))
            {
#pragma warning disable 618
                ParsedFrameProvider = new ParsedHostProvider()
#pragma warning restore 618
            };

            // NumberByHost is true only when LayersNumberingSequence is ByHost; a null
            // configuration makes the left side null, which is not equal to ByHost, so it is
            // false.
            hostFrameAnalyzer.LayerSorter = new LayerSorterPliPla()
            {
                DocH = docH,
                NumberByHost = frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.LayersNumberingSequence == LayersNumberingType.ByHost
            };

            // One calculator instance is shared by the sills analyzer and the framing layer's beam
            // analyzer.
            var boundaryPointsCalculator = new BeamBoundaryPointsCalculatorByFrame();

            var beamProvider = new BeamParserProviderByMemberWithHostFrameVectors(docH, frameAnalyzerConfig);
            // The sills analyzer reuses the beam parser provider that the framing layer below also
            // receives, so sills and beams are parsed with the same frame vectors.
            hostFrameAnalyzer.SillsAnalyzer = new OpeningSillsAnalyzer(docH, beamProvider, boundaryPointsCalculator);

            // The Hundegger cuts parser here is created with null as its clean cut parser, where
            // the Hundegger and BVX builders pass a machine-specific one.
            hostFrameAnalyzer.FramingLayerAnalyzer = new BeamsLayerAnalyzer(docH,
                    new BeamsOperationsAnalyzer(docH, frameAnalyzerConfig,
                     beamProvider,
                    new CutsPrecollector(docH,false),
                    new MarkingInfoCollectorByBoundaryPlanes(docH), new CutsByDetailOnBeamEndsCollector(), new CutByDetailsOnBeamCollector(),
                    new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                    new MarkingInfoCollectorByHostedDetailItem(), boundaryPointsCalculator,
                    HundeggerCutsParserNew.CreateHundeggerCutsParser(docH, null), new ParsedBeamCutsFactory(),
                    BoundingPlanes.SetStartPlaneAsLeft, new CuttingDetailFacesParserByDetailDelete(docH))
            );
            hostFrameAnalyzer.SheathingLayerAnalyzer = PanelLayerAnalyzer.Create(docH)
                                                .Set(new PanelBoundaryPointsCalculatorByFrame())
                                                .Set(SheathingLayerProfileAnalyzer.Create(docH));


            return hostFrameAnalyzer;
        }

        /// <summary>
        /// Ignores its argument and returns the identity transform; it shares the signature of the
        /// transforms below, so it can stand in where no reorientation is wanted.
        /// </summary>
        public static Transform VoidTransform(BoundingPlanes bp)
        {
            return Transform.Identity;
        }

        /// <summary>
        /// Uses only the right plane's normal; the front and top planes do not affect the result.
        /// </summary>
        public static Transform TranformToX(BoundingPlanes bp)
        {
            return Geometry.TransformUtils.GetTransformToXPlane(bp.Right.Normal);
        }

        /// <summary>
        /// Uses the right and front normals only; the top plane is ignored.
        /// </summary>
        public static Transform TranformToXZ(BoundingPlanes bp)
        {
            return Geometry.TransformUtils.GetTransformToXZPlane(bp.Right.Normal, bp.Front.Normal);
        }

        /// <summary>
        /// Takes the same two normals as TranformToXZ but asks TransformUtils for the XY target
        /// plane.
        /// </summary>
        public static Transform TranformToXY(BoundingPlanes bp)
        {
            return Geometry.TransformUtils.GetTransformToXYPlane(bp.Right.Normal, bp.Front.Normal);
        }

        /// <summary>
        /// The only variant that uses all three normals: right, front and top.
        /// </summary>
        public static Transform TranformToXYZ(BoundingPlanes bp)
        {
            return Geometry.TransformUtils.GetTransformToXYZPlane(bp.Right.Normal, bp.Front.Normal, bp.Top.Normal);
        }

        #endregion ICncHostFrameAnalyzer Factory

        /// <summary>
        /// Every branch builds a ParsedFrameBoundingPlanesProvider; machine types differ only in
        /// the boundary flipper (third argument) and the two flags after it. Randek, the BTL group
        /// and the default pass no flipper with false, true; Wup and Cdt4 pass the Wup flipper with
        /// false, false; the BVX group passes the BVX CLT flipper with false, false.
        /// </summary>
        public static CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders.IParsedFrameBoundingPlanesProvider CreateHostBoundingPlanesProvider(
            DocumentContainer docH,
            CncType sawType,
            Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType,
            FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            switch (sawType)
            {
                case CncType.RandekMpr:
                case CncType.RandekRCS03:
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, null, false, true, hostType);

                case CncType.WeinmannFmlReader:
                case CncType.WupSaw:
                    // The Wup flipper is created with true; the Cdt4 group below builds the
                    // identical provider.
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, new CncFrameBoundaryFliperWup(docH, frameAnalyzerConfig, true),
                        false, false, hostType);

                case CncType.YawaWoodVision:
                case CncType.Cdt4:
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, new CncFrameBoundaryFliperWup(docH, frameAnalyzerConfig, true),
                        false, false, hostType);

                case CncType.HOMAG:
                case CncType.CNCBVX:
                case CncType.HundeggerBvx:
                case CncType.HundeggerBvx2:
                    // The BVX CLT flipper is the only one that also receives the host type.
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig,
                        new CncFrameBoundaryFliperBvxCltPanels(docH, frameAnalyzerConfig, hostType), false, false, hostType);

                case CncType.SoftPlanIdf:
                case CncType.EasyFrameSofistikDxf:
                case CncType.EasyFrameCsvReader:
                case CncType.EasyFrame:
                case CncType.EasyFrameFullMachineData:
                    // The first flag depends on the host type. Example: hostType Part gives false,
                    // Wall gives true.
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, null,
                        hostType != Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Part, true, hostType);

                case CncType.BiesseBtl:
                case CncType.LignaCeec:
                case CncType.Btlx:
                case CncType.HundeggerBTL:
                case CncType.HundeggerBTL2:
                case CncType.Spida:
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, null, false, true, hostType);

                case CncType.LignaCeec2018:
                    // LignaCeec2018 is handled apart from LignaCeec here and gets the
                    // host-dependent flag of the EasyFrame group, although CreateHostFrameAnalyzer
                    // sends both to the BTLX builder.
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, null,
                        hostType != Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Part, true, hostType);

                default:
                    // BVirtual and any other unlisted machine type get the plain provider here
                    // instead of an exception, unlike in CreateHostFrameAnalyzer.
                    return new ParsedFrameBoundingPlanesProvider(docH, frameAnalyzerConfig, null, false, true, hostType);
            }
        }

        /// <summary>
        /// Gathers, in order, the host's parent element id, the ids of the frame beams and the ids
        /// of the parent host's parts; duplicates are not removed.
        /// </summary>
        public static List<ElementId> CollectWallAndFrameElementsIds(WallAndFrames frame)
        {
            List<ElementId> result = new List<ElementId>();

            // Any exception ends collection and the ids gathered so far are returned. Example: if
            // GetAllFrameBeams throws, the list holds only the parent host id; if FrameHost is
            // null, it is empty.
            try
            {
                result.Add(frame.FrameHost.ParentHost.Id);

                // Beams are read from the document that owns the frame host.
                var beams = frame.GetAllFrameBeams(frame.FrameHost.Document);
                if (!CollectionUtils.IsNullOrEmptyIList(beams))
                {
                    result.AddRange(beams.Select(x => x.Id).ToList());
                }

                // Parts come from the parent host, not from the frame host itself.
                var parts = frame.FrameHost.ParentHost.GetAllParts();
                if (!CollectionUtils.IsNullOrEmptyIList(parts))
                {
                    result.AddRange(parts.Select(x => x.Id).ToList());
                }
            }
            catch
            {
                // ignore
            }

            return result;
        }

        /// <summary>
        /// Returns 0 when the level name is empty or whitespace, or when reading or parsing it
        /// throws.
        /// </summary>
        public static int ExtractBaseConstrainsLevelNumber(Element frameHostElement)
        {
            int nr = 0;
            try
            {
                var lvlName = LevelUtils.GetLevelName(frameHostElement);

                if (!string.IsNullOrWhiteSpace(lvlName))
                {
                    // The result is whatever ExtractIntegerFromString writes to its out argument;
                    // the method's return value is not used.
                    lvlName.ExtractIntegerFromString(out nr);
                }
            }
            catch
            {
                // ignore
            }

            return nr;
        }

        /// <summary>
        /// Builds an analyzer that parses beam geometry without machine cuts. Unlike the other
        /// builders it also sets FrameAnalyzerConfig and HostBoundingPlanesProvider, and
        /// CreateHostFrameAnalyzer never selects it.
        /// </summary>
        public static ICncHostFrameAnalyzer CreateGenericLayeredFrameAnalyzerWithoutCuts(
            DocumentContainer docH,
                Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType,
                FrameAnalyzerConfiguration frameAnalyzerConfig, bool setFramesCountStatus)
        {
            CncHostFrameAnalyzer hostFrameAnalyzer = new CncHostFrameAnalyzer(docH, setFramesCountStatus,
                LayerBoundaryCalculatorBase.GetLayerBoundaryCalculator(hostType))
            {
                FrameAnalyzerConfig = frameAnalyzerConfig,
#pragma warning disable 618 
                ParsedFrameProvider = new ParsedHostProvider()
#pragma warning restore 618 
            };

            hostFrameAnalyzer.LayerSorter = new LayerSorterPliPlaWithStartingNumber()
            {
                DocH = docH,
                StartingNrInterior = frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.InteriorLayersStartinNr ?? 1,
                StartingNrExterior = frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExteriorLayersStartinNr ?? 1
            };

            // Bounding planes follow Core.SawType rather than any argument, so this generic
            // analyzer still gets the machine-specific flipper and flags from
            // CreateHostBoundingPlanesProvider.
            hostFrameAnalyzer.HostBoundingPlanesProvider = CreateHostBoundingPlanesProvider(docH, Core.SawType, hostType, frameAnalyzerConfig);

            // The geometry-only operations analyzer gets just a member-based parser and the cuts
            // factory, with no cuts precollector, cut parser or boundary points calculator.
            hostFrameAnalyzer.FramingLayerAnalyzer = new BeamsLayerAnalyzer(docH,
                   BeamsOperationsAnalyzerOnlyGeometry.Create( new BeamParserProviderByMember(docH),
                   new ParsedBeamCutsFactory()
                    ));

            // Sheathing uses the frame-based panel calculator and profile analyzer, as in the Wup
            // and Cdt4 builders.
            hostFrameAnalyzer.SheathingLayerAnalyzer = PanelLayerAnalyzer.Create(docH)
                                .Set(new PanelBoundaryPointsCalculatorByFrame())
                                .Set(SheathingLayerProfileAnalyzer.Create(docH));

            return hostFrameAnalyzer;
        }


    }
}
