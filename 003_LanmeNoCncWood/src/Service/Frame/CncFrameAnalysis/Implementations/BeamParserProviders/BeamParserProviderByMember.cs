/*
 * Supplies one BeamParser, built on the first call and reused for every later call. It uses a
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
        /// Null until the first Provide call; from then on every caller of this provider shares the
        /// same instance.
        /// </summary>
        private IBeamParserBase _beamParser;
        private DocumentContainer _docH;

        public BeamParserProviderByMember(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IBeamParserBase Provide(BeamParserProviderArgs args)
        {
            // Because of this check, FrameBP comes only from the first call's ParsedHost; later
            // calls for another host still get the parser that holds the first host's planes.
            if (_beamParser == null)
            {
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
