/*
 * Supplies a beam geometry parser configured with the bounding planes and frame vectors of the
 * host frame a member belongs to, so member position vectors can be corrected against that frame.
 * Provide builds the parser once. For a wall, floor or roof host it picks the adjuster and frame
 * data by host type. For an element that is itself the host, it rebuilds a CNC frame from the
 * element as a stud. Later calls return the cached parser. GetAdditionalBeamVectorsFlipper appends
 * orientation flips from the export configuration to the parser.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Utils;
using LanmeNo.Common.Processing.SingleItem;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;

public class BeamParserProviderByMemberWithHostFrameVectors : IBeamParserProvider
{
    private BeamParser _beamParser;
    private DocumentContainer _docH;
    /// <summary>
    /// Per-host-type adjusters. The constructor substitutes BeamPositionVectorsByFrameRightAdjuster
    /// for any that is not supplied, so none of the three is null.
    /// </summary>
    private IPositionVectorsByFrameAdjuster _wallAdjuster;
    private IPositionVectorsByFrameAdjuster _floorAdjuster;
    private IPositionVectorsByFrameAdjuster _roofAdjuster;
    private readonly LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration _frameAnalyzerConfig; 

    public BeamParserProviderByMemberWithHostFrameVectors(DocumentContainer docH, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig, IPositionVectorsByFrameAdjuster wallAdjuster = null, IPositionVectorsByFrameAdjuster floorAdjuster = null, 
IPositionVectorsByFrameAdjuster roofAdjuster = null)
    {
        _docH = docH;
        _frameAnalyzerConfig = frameAnalyzerConfig;
        _wallAdjuster = wallAdjuster ?? new BeamPositionVectorsByFrameRightAdjuster();
        _floorAdjuster = floorAdjuster ?? new BeamPositionVectorsByFrameRightAdjuster();
        _roofAdjuster = roofAdjuster ?? new BeamPositionVectorsByFrameRightAdjuster();
    }

    public LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IBeamParserBase Provide(BeamParserProviderArgs args)
    {
        // The parser is cached on first use, so args matter only for the first call. Later calls
        // with a different host still get the parser built from the first host's bounding planes
        // and vectors.
        if (_beamParser is null)
        {
            BoundingPlanes bp = null;
            FrameVectorBase frameVectors = null;
            // Defaults used when no branch below supplies frame data: an empty adjuster with null
            // bounding planes and frame vectors.
            IPositionVectorsByFrameAdjuster frameAdjuster = new PositionVectorsAdjusterEmpty();
            if (args.ParsedHost.Frame.GetHostElement() is Wall)
            {
                frameAdjuster = _wallAdjuster;
                bp = args.ParsedHost.BP;
                frameVectors = args.ParsedHost.Frame.GetFrameVectors();
            }
            else if (args.ParsedHost.Frame.GetHostElement() is Floor)
            {
                frameAdjuster = _floorAdjuster;
                bp = args.ParsedHost.BP;
                frameVectors = args.ParsedHost.Frame.GetFrameVectors();
            }
            else if (args.ParsedHost.Frame.GetHostElement() is RoofBase)
            {
                frameAdjuster = _roofAdjuster;
                bp = args.ParsedHost.BP;
                frameVectors = args.ParsedHost.Frame.GetFrameVectors();
            }
            else if (args.E.UniqueId == args.ParsedHost?.Frame?.GetHostElement()?.UniqueId)
            {
                //parse as host frame anyway
                var framingHost = LanmeNo.Revit.FramingExtensions4D.Classes.Selection.ExtractFrameRelatedDataFromElement
                    .GetFramedHostObjectFromStud(args.E);
                // Needs both a wall as the direct frame host and a frame found for the stud;
                // otherwise the defaults set above remain.
                if (framingHost?.DirectFrameHost is Wall wallElement
                    && LanmeNo.Revit.FramingExtensions4D.Classes.Selection.ExtractFrameRelatedDataFromElement.GetFrameFromStud(args.E) is not null)
                {
                    var additionalWallInfo =
                        new LanmeNo.Revit.FramingExtensions4D.Classes.Selection.WallAndFrames(framingHost);
                    // The collector is given the shared Core.Material setting before the CNC frame
                    // for the wall is built from it.
                    var lmc = LanmeNo.CncWood.BuisnessLogic.Frame.MembersCollection.LayersMembersCollector.Create(_docH).SetMaterial(Core.Material);
                    ICncFrame cncFrame = CncFrameFactory.Create(_docH, lmc).CreateCncFrame(_frameAnalyzerConfig, additionalWallInfo);
                    if (cncFrame != null)
                    {
                        // Takes the first main layer that has main elements; List.Find returns
                        // null when none qualifies.
                        FrameLayerM frameLayer =
                            cncFrame.GetLayers().Find(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                        if (frameLayer != null && !CollectionUtils.IsNullOrEmptyIList(frameLayer.LayerMainElements))
                        {
                            BoundingPlanes boundaryBoundingPlanes = ModelParsingUtils.DefineBoundingPlanesByMainFrame(frameLayer.LayerMainElements,
                                frameLayer.PI, frameLayer.PE, cncFrame.GetFrameVectors(), true, false);
                            // Frame data is replaced only when bounding planes could be defined.
                            // It is then paired with a new right adjuster rather than the injected
                            // wall adjuster.
                            if (boundaryBoundingPlanes != null)
                            {
                                frameAdjuster = new BeamPositionVectorsByFrameRightAdjuster();
                                bp = boundaryBoundingPlanes;
                                frameVectors = cncFrame.GetFrameVectors();
                            }
                        }
                    }


                }
                
            }


            _beamParser = new BeamParser(frameAdjuster)
            {
                PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
                SolidsExtractor = new JoinedSolidExtractor(),
                BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
                BoundaryPlanesParser = new BoundingPlanesParser(),
                BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(_docH).Provide(),
                FrameBP = bp,
                FrameVectors = frameVectors
            };
            // The flipper is attached after the parser is configured, and the returned parser
            // replaces the cached instance.
            _beamParser = _beamParser.SetAdditionalBeamVectorsFlipper(GetAdditionalBeamVectorsFlipper());
        }

        return _beamParser;
    }

    /// <summary>
    /// Builds a chain of side flips from the frame element orientation settings, starting from a
    /// no-op, and returns just the no-op when there is no configuration. Example: LengthOrientation
    /// RightToLeft with WidthOrientation TableSide gives no-op, then FlipLeftRightSides, then
    /// FlipWidthTopSides. WidthOrientation holds a single value, so at most one width flip is added
    /// and the chain has at most two flips.
    /// </summary>
    private IItemProcessing<PositionVectors> GetAdditionalBeamVectorsFlipper()
    {
        if (_frameAnalyzerConfig is null)
        {
            return DoNothing<PositionVectors>.Empty;
        }

        IItemProcessing<PositionVectors> outProcessing = DoNothing<PositionVectors>.Empty;
        if (_frameAnalyzerConfig.ExportConfig.FrameElementsConfig.LengthOrientation == BeamTableOrientation.RightToLeft)
        {
            outProcessing = outProcessing.Then(new FlipLeftRightSides());
        }

        if (_frameAnalyzerConfig.ExportConfig.FrameElementsConfig.WidthOrientation == BeamTableOrientation.TableSide)
        {
            outProcessing = outProcessing.Then(new FlipWidthTopSides());
        }

        if (_frameAnalyzerConfig.ExportConfig.FrameElementsConfig.WidthOrientation == BeamTableOrientation.FenceOppsiteSide)
        {
            outProcessing = outProcessing.Then(new FlipWidthSides());
        }

        return outProcessing;
    }

}
