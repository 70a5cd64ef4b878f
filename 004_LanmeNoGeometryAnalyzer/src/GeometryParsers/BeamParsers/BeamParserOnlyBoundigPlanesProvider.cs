/*
 * Builds a beam parser that uses bounding planes only, wiring in fixed collaborators and copying
 * frame data from the supplied arguments. Position vectors come from a calculator chosen per
 * element by a predicate: one calculator for DirectShape elements and another for every other
 * element. When args is null, the adjuster, frame vectors and frame bounding planes stay null on
 * the parser.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers
{
    public class BeamParserOnlyBoundigPlanesProvider : IFactory<IBeamParserWithMarkingCollector, IBeamParserWithMarkingCollectorProviderArgs>
    {
        /// <summary>
        /// Each call creates a new parser and new collaborator instances, so no state is shared
        /// between parsers made by this provider.
        /// </summary>
        public IBeamParserWithMarkingCollector Construct(IBeamParserWithMarkingCollectorProviderArgs args) => new BeamParserOnlyBoundingPlanes()
        {
            PositionVectorsCalculatorProvider = new PositionVectorsCalculatorsProvider(new List<Tuple<Func<Element, bool>, IPositionVectorsCalculator>>()
                                {
                                    new Tuple < Func < Element, bool>, IPositionVectorsCalculator >(
                                        (element ) => !(element is DirectShape),
                                            new BeamPositionVectorsCalculator()),
                                new Tuple < Func < Element, bool>, IPositionVectorsCalculator >(
                                    (element ) => element is DirectShape,
                                    new PositionVectorsCalculatorForDirectShape())
                                }),
            SolidsExtractor = new JoinedSolidExtractor(),
            BeamFacesCollector = new SimpleFaceInfoCollectorFromSolids(),
            BoundaryPlanesParser = new BoundingPlanesParser(),
            MarkingCollector = new MarkingInfoPointCollectorBoundingPlanesBased(),
            BeamPositionVectorsByFrameAdjuster = args?.PositionVectorsByFrameAdjuster,
            FrameVectors = args?.FrameVectors,
            FrameBP = args?.FrameBP
        };
    }
}
