/*
 * Supplies one beam parser per frame host, keyed by the host element's UniqueId and kept for the
 * provider's lifetime. Views and family instances get a
 * BeamParserWithTransformToXYZBaseAndLeftPointOnZero. All other hosts get a
 * BeamParserInRegardOfFrameWup that holds the host frame's vectors. Both are built from the same
 * extractor, collector and plane-parser parts.
 */
namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders
{
    using System.Collections.Generic;
    using LanmeNo.Common.ValueProviders.Interfaces;
    using LanmeNo.ElementExtentions;

    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using LanmeNo.GeometryAnalyzer.Models;
    using LanmeNo.CollectionExtensions;
    using System.Security.Policy;
    using LanmeNo.CncWood.Service.Frame.LayeredFrame;

    public class BeamParserProviderByMemberInRegardOfFrame : IBeamParserProvider
    {
        private DocumentContainer _docH;
        /// <summary>
        /// Never cleared, so each parser lives as long as this provider and is shared by every
        /// member handled for the same host.
        /// </summary>
        private Dictionary<string, IBeamParserBase> _beamParsersCache = new Dictionary<string, IBeamParserBase>();
        
        public BeamParserProviderByMemberInRegardOfFrame(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IBeamParserBase Provide(BeamParserProviderArgs args)
        {
            // The key is the host's UniqueId, not the member element, so all members of one frame
            // get the same parser.
            if (!_beamParsersCache.ContainsKey(args.ParsedHost.Frame.GetHostElement().UniqueId))
            {
                IBeamParserBase beamParser = null;

                // View and family-instance hosts get a parser with no frame vectors.
                if (args.ParsedHost.Frame.GetHostElement() is View || args.ParsedHost.Frame.GetHostElement() is FamilyInstance)
                {
                    beamParser = new BeamParserWithTransformToXYZBaseAndLeftPointOnZero()
                    {
                        PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
                        SolidsExtractor = new JoinedSolidExtractor(),
                        BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
                        BoundaryPlanesParser = new BoundingPlanesParser(),
                        BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(_docH).Provide()
                    };
                }
                else
                {
                    // FrameVectors is read once, when the parser is first built for this host;
                    // later calls reuse that parser without reading the vectors again.
                    beamParser = new BeamParserInRegardOfFrameWup()
                    {
                        PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
                        SolidsExtractor = new JoinedSolidExtractor(),
                        BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
                        BoundaryPlanesParser = new BoundingPlanesParser(),
                        BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(_docH).Provide(),
                        FrameVectors = args.ParsedHost.Frame.GetFrameVectors()
                    };
                }
                
                _beamParsersCache[args.ParsedHost.Frame.GetHostElement().UniqueId] = beamParser;
            }

            // The same key serves both the newly built and the cached case.
            return _beamParsersCache[args.ParsedHost.Frame.GetHostElement().UniqueId];
        }
    }
}
