/*
 * Parses a beam into an IParsedBeam with position vectors, bounding planes, bounding faces and
 * faces, first reorienting the vectors against FrameVectors. When the frame is not flipped, pairs
 * of vectors are swapped in place. When it is flipped, a half-turn rotation is chosen according to
 * which vector lines up with the frame. The vectors then go through the same steps as in
 * BeamParser: visible solids give faces, faces give bounding planes, original geometry filters the
 * faces, and the filtered faces give bounding faces. Any failure, including an exception, ends in
 * a null result.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    public class BeamParserInRegardOfFrameWup : IBeamParserBase
    {
        public IValueProvider<Element, IPositionVectorsCalculator> PositionVectorsCalculatorProvider { get; set; }
        public ISolidExtractor SolidsExtractor { get; set; }
        public IValueProvider<List<Solid>, List<FaceInfo>> BeamFacesCollector { get; set; }
        public IBoundingPlanesParser BoundaryPlanesParser { get; set; }
        public IValueProvider<Element, IBoundingFacesParser> BoundaryFacesParserProvider { get; set; }
        public FrameVectorBase FrameVectors { get; set; }

        public Func<Element, Transform, List<Solid>> SolidExtractionFunc { get; set; } = SolidUtilities.GetVisibleSolids;
        public Func<Element, Transform, List<Solid>> SolidOriginalExtractionFunc { get; set; } = SolidUtilities.GetOriginalGeometryForFamilyInstance;

        /// <summary>
        /// Both the position vectors and the solids are taken with Transform.Identity, and t is not
        /// applied.
        /// </summary>
        public IParsedBeam Parse(Element member, Transform t)
        {
            try
            {
                PositionVectors pV = PositionVectorsCalculatorProvider.Provide(member).Calculate(member, Transform.Identity);
                if (pV != null)
                {
                    // FrameVectors must be set; if it is null, the resulting exception is caught
                    // and Parse returns null.
                    if (!FrameVectors.Fliped)
                    {
                        pV = SwapVectorsByFrame(pV, FrameVectors);
                    }
                    else
                    {

                        // The checks run in order, and the first match picks the axis of a
                        // half-turn (Math.PI) rotation. A match counts in either direction within
                        // 0.0001. If none match, t2 stays the identity.
                        Transform t2 = Transform.Identity;
                        if (VectorUtils.IsVectorsEqualAnySideByPointCompare(pV.Left, FrameVectors.BottomToTop, 0.0001))
                        {
                            t2 = Transform.CreateRotation(pV.Left, Math.PI);
                        }
                        else if (VectorUtils.IsVectorsEqualAnySideByPointCompare(pV.TopSide, FrameVectors.Normal, 0.0001))
                        {
                            t2 = Transform.CreateRotation(pV.FenceSide, Math.PI);
                        }
                        else if (VectorUtils.IsVectorsEqualAnySideByPointCompare(pV.FenceSide, FrameVectors.Normal, 0.0001))
                        {
                            t2 = Transform.CreateRotation(pV.TopSide, Math.PI);
                        }

                        pV.GetTransformTo(t2);

                    }


                    List<Solid> solids = SolidsExtractor.Get(member, Transform.Identity, SolidExtractionFunc);
                    List<FaceInfo> facesAll = BeamFacesCollector.Provide(solids);
                    if (!facesAll.IsNullOrEmptyIList())
                    {
                        BoundingPlanes bp = BoundaryPlanesParser.Parse(pV, facesAll);
                        if (bp != null)
                        {
                            List<Solid> solidsOriginal = SolidsExtractor.Get(member, Transform.Identity, SolidOriginalExtractionFunc);
                            List<FaceInfo> allFacesOriginal = BeamFacesCollector.Provide(solidsOriginal);

                            // Besides the point comparison, a visible face is also kept when
                            // FaceUtils.IsFacesEqual holds for some original face, or when it lies
                            // on a side plane of bp.
                            List<FaceInfo> facesAll_filtered = facesAll
                                .FindAll(x => allFacesOriginal.Any(f => FaceUtils.IsOnFaceByPointDoubleCompare(f.F, x.F, 0.0001) ||
                                FaceUtils.IsFacesEqual(f.F, x.F)) || bp.FaceIsOnSidePlane(x));

                            BoundingFaces bf = BoundaryFacesParserProvider.Provide(member).Parse(pV, bp, facesAll_filtered);

                            // Only PV, BP, BF and Faces are filled; ElementPv, JoinedSolid and the
                            // original-geometry plane sets are not set here.
                            return new ParsedBeam(element: member)
                            {
                                PV = pV,
                                BP = bp,
                                BF = bf,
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

        /// <summary>
        /// Changes pV in place and returns the same instance. If FenceSide equals the frame normal,
        /// FenceSide trades places with FenceSideOp and TableSide with TopSide. Separately, if Left
        /// equals LeftToRight, Left and Right trade places.
        /// </summary>
        private PositionVectors SwapVectorsByFrame(PositionVectors pV, FrameVectorBase frameVectors)
        {
            if (pV.FenceSide.AreEqual(frameVectors.Normal))
            {
                var f_temp = pV.FenceSide;
                pV.FenceSide = pV.FenceSideOp;
                pV.FenceSideOp = f_temp;

                var t_temp = pV.TableSide;
                pV.TableSide = pV.TopSide;
                pV.TopSide = t_temp;
            }

            if (pV.Left.AreEqual(frameVectors.LeftToRight))
            {
                var v = pV.Left;
                pV.Left = pV.Right;
                pV.Right = v;
            }

            return pV;
        }

    }
}
