/*
 * Supplies a BeamParser, built on the first call and reused while the host's planes stay the same. It uses a
 * PositionVectorsAdjusterEmpty adjuster and the shared factories for position vectors, solids,
 * faces and boundary planes.
 */
namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders
{
    using LanmeNo.Common.ValueProviders.Interfaces;
    using LanmeNo.ElementExtentions;

    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
    using LanmeNo.GeometryAnalyzer.ValueObjects;
    using LanmeNo.GeometryAnalyzer.Models;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using Autodesk.Revit.DB.Structure;
    using LanmeNo.CollectionExtensions;
    using System.Security.Policy;
    using LanmeNo.CncWood.Service.Frame.LayeredFrame;

    public class BeamParserProviderByMember : IBeamParserProvider
    {
        /// <summary>
        /// Null until the first Provide call; from then on callers for the same host share the
        /// same instance.
        /// </summary>
        private IBeamParserBase _beamParser;
        private object _frameBP;
        private DocumentContainer _docH;

        public BeamParserProviderByMember(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IBeamParserBase Provide(BeamParserProviderArgs args)
        {
            // The parser is rebuilt whenever the host's bounding planes differ from the cached ones.
            if (_beamParser == null || !Equals(_frameBP, args.ParsedHost.BP))
            {
                _frameBP = args.ParsedHost.BP;
                IPositionVectorsByFrameAdjuster emptyAdjuster = new PositionVectorsAdjusterEmpty();

                // FrameVectors is set to null, while FrameBP carries the host's bounding planes.
                _beamParser = new BeamParser(emptyAdjuster)
                {
                    PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
                    SolidsExtractor = new JoinedSolidExtractor(),
                    BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
                    BoundaryPlanesParser = new BoundingPlanesParser(),
                    BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(_docH).Provide(),
                    FrameBP = args.ParsedHost.BP,
                    FrameVectors = null
                };
            }

            return _beamParser;
        }
    }
}
