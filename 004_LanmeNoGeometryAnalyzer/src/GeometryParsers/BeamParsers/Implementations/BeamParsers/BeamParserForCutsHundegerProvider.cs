/*
 * Assembles the BeamParserForCuts used with the Hundegger cuts parser. It wires a BeamParser with
 * an empty position-vectors adjuster, joined-solid extraction, joined-face collection, bounding
 * planes and per-category bounding faces, then adds the cuts precollector and the cuts parser. The
 * stored document container goes to the bounding-faces provider, the precollector and the cuts
 * parser.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers
{
    public class BeamParserForCutsHundegerProvider : IProvider<IBeamParserForCuts>
    {
        private DocumentContainer _docH;

        public BeamParserForCutsHundegerProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Every call builds a fresh object graph, so parsers from separate calls share nothing but
        /// the document container.
        /// </summary>
        public IBeamParserForCuts Provide()
        {
            return new BeamParserForCuts()
            {
                BeamParser = new BeamParser(new PositionVectorsAdjusterEmpty())
                {
                    PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
                    SolidsExtractor = new JoinedSolidExtractor(),
                    BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
                    BoundaryPlanesParser = new BoundingPlanesParser(),
                    BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(_docH).Provide(),
                },
                InitialCutsCollector = new CutsPrecollector(_docH),
                CutsParser = HundeggerCutsParserNew.CreateHundeggerCutsParser(_docH)
            };
        }
    }
}
