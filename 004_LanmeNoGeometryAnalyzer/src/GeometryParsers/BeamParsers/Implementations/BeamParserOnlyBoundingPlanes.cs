/*
 * Produces a lighter IParsedBeam that carries only position vectors, bounding planes and the full
 * face list, without bounding faces or a pass over the original geometry. Vectors and solids are
 * both taken with the given transform t. The vectors are adjusted to the frame only when
 * BeamPositionVectorsByFrameAdjuster, FrameVectors and FrameBP are all set.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Geometry;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Common.Processing.SingleItem;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using System;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    public class BeamParserOnlyBoundingPlanes : IBeamParserWithMarkingCollector
    {
        public IValueProvider<Element, IPositionVectorsCalculator> PositionVectorsCalculatorProvider { get; set; }

        public ISolidExtractor SolidsExtractor { get; set; }
        public IValueProvider<List<Solid>, List<FaceInfo>> BeamFacesCollector { get; set; }
        public IBoundingPlanesParser BoundaryPlanesParser { get; set; }
        public IValueProvider<Element, IBoundingFacesParser> BoundaryFacesParserProvider { get; set; }
        public ICutsPrecollector InitialCutsCollector { get; set; }
        public IMarkingInfoCollector MarkingCollector { get; set; }


        public Func<Element, Transform, List<Solid>> SolidExtractionFunc { get; set; } = SolidUtilities.GetVisibleSolids;
        /// <summary>
        /// Optional; it takes effect only together with FrameVectors and FrameBP.
        /// </summary>
        public IPositionVectorsByFrameAdjuster BeamPositionVectorsByFrameAdjuster { get; set; }
        public FrameVectorBase FrameVectors { get; set; }
        public BoundingPlanes FrameBP { get; set; }

        /// <summary>
        /// An exception, missing vectors, an empty face list or missing planes each lead to a null
        /// result.
        /// </summary>
        public IParsedBeam Parse(Element beam, Transform t)
        {
            try
            {

                PositionVectors pV = PositionVectorsCalculatorProvider.Provide(beam).Calculate(beam, t);
                if (pV != null)
                {

                    if (BeamPositionVectorsByFrameAdjuster != null && FrameVectors != null && FrameBP != null)
                    {
                        pV = BeamPositionVectorsByFrameAdjuster.Provide(new PositionVectorsByFrameAdjusterArgs(FrameVectors,
                            FrameBP,
                            beam,
                            pV));
                    }


                    // Solids come from SolidExtractionFunc, which defaults to the visible solids.
                    List<Solid> solids = SolidsExtractor.Get(beam, t, SolidExtractionFunc);
                    List<FaceInfo> facesAll = BeamFacesCollector.Provide(solids);
                    if (!facesAll.IsNullOrEmptyIList())
                    {
                        // The planes are fitted around the visible faces using the vectors,
                        // whether or not they were adjusted.
                        BoundingPlanes bp = BoundaryPlanesParser.Parse(pV, facesAll);
                        if (bp != null)
                        {
                            // BF is left unset, so a caller that needs bounding faces has to use a
                            // parser that fills them, such as BeamParser.
                            return new ParsedBeam(element: beam)
                            {
                                PV = pV,
                                BP = bp,
                                Faces = facesAll,
                            };
                        }
                    }
                }

            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
