/*
 * Turns a Revit beam element into an IParsedBeam that holds its position vectors, the bounding
 * planes and bounding faces found from its visible solids, and two more plane sets measured on its
 * original family geometry. Parse first computes position vectors in the element's own
 * coordinates. It can then adjust them to the frame given by FrameVectors and FrameBP, and it
 * passes them through a replaceable flipper before any geometry is read. The public collaborator
 * properties must be assigned before Parse is called; only the frame adjuster, FrameVectors and
 * FrameBP may be left null. After building the result, Parse resizes the original-geometry planes
 * so their spacing matches the values from ParsedBeamExtentionMethods.b and h.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Geometry;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.ElementUtils;
using System.Linq;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Common.Processing.SingleItem;
using System;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities;
using Microsoft.VisualBasic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// Analyzes the beam geometry and provides its position vectors, faces and bounding planes
    /// </summary>
    public class BeamParser : IBeamParserBase
    {
        /// <summary>
        /// Supplied by the constructor and may be null, in which case Parse skips the frame
        /// adjustment.
        /// </summary>
        private IPositionVectorsByFrameAdjuster _positionVectorsByFrameAdjuster;


        /// <summary>
        /// Chooses, for each element, the calculator that produces the starting position vectors.
        /// </summary>
        public IValueProvider<Element, IPositionVectorsCalculator> PositionVectorsCalculatorProvider { get; set; }
        public ISolidExtractor SolidsExtractor { get; set; }
        public IValueProvider<List<Solid>, List<FaceInfo>> BeamFacesCollector { get; set; }
        public IBoundingPlanesParser BoundaryPlanesParser { get; set; }
        public IValueProvider<Element, IBoundingFacesParser> BoundaryFacesParserProvider { get; set; }
        public FrameVectorBase FrameVectors { get; set; }
        public BoundingPlanes FrameBP { get; set; }

        /// <summary>
        /// Visible solids feed the bounding planes and faces. SolidOriginalExtractionFunc reads the
        /// family's original geometry, which is used to filter faces and to build the two extra
        /// plane sets.
        /// </summary>
        public Func<Element,Transform, List<Solid>> SolidExtractionFunc { get; set; } = SolidUtilities.GetVisibleSolids;
        public Func<Element, Transform, List<Solid>> SolidOriginalExtractionFunc { get; set; } = SolidUtilities.GetOriginalGeometryForFamilyInstance;

        public BeamParser(IPositionVectorsByFrameAdjuster positionVectorsByFrameAdjuster)
        {
            _positionVectorsByFrameAdjuster = positionVectorsByFrameAdjuster;
        }

        /// <summary>
        /// Defaults to DoNothing&lt;PositionVectors&gt;.Empty, and the setter below rejects null,
        /// so Parse calls Process without a null check.
        /// </summary>
        private IItemProcessing<PositionVectors> _positionVectorsAdditionalFlipper = DoNothing<PositionVectors>.Empty;
        /// <summary>
        /// Returns this so the call can be chained after construction.
        /// </summary>
        public BeamParser SetAdditionalBeamVectorsFlipper(IItemProcessing<PositionVectors> positionVectorsAdditionalFlipper)
        {
            if (positionVectorsAdditionalFlipper == null) throw new ArgumentNullException(nameof(positionVectorsAdditionalFlipper));
            _positionVectorsAdditionalFlipper = positionVectorsAdditionalFlipper;
            return this;
        }

        public IParsedBeam Parse(Element beam,Transform t)
        {
            // Position vectors are computed with Transform.Identity, while the solids below are
            // read with t.
            PositionVectors pV = PositionVectorsCalculatorProvider.Provide(beam).Calculate(beam, Transform.Identity);
            if (pV != null)
            {
                // This copy is taken before any adjustment. It becomes ElementPv and is used to
                // build BpByElementPv, so later changes to pV do not reach it.
                var positionVectorsClone = pV.Clone();
                // The frame adjustment runs only when the adjuster and both frame values are
                // present; otherwise the calculated vectors are kept.
                if (_positionVectorsByFrameAdjuster != null && FrameVectors != null && FrameBP != null)
                {
                    pV = _positionVectorsByFrameAdjuster.Provide(new PositionVectorsByFrameAdjusterArgs(FrameVectors,
                        FrameBP,
                        beam,
                        pV));
                }
                // Applied after the frame adjustment, so a custom flipper receives the
                // frame-adjusted vectors.
                pV = _positionVectorsAdditionalFlipper.Process(pV);

                List<Solid> solids = SolidsExtractor.Get(beam, t,SolidExtractionFunc);
                List<FaceInfo> facesAll = BeamFacesCollector.Provide(solids);
                // If there are no faces, or no bounding planes are found below, Parse returns null
                // and reads no more geometry.
                if (!facesAll.IsNullOrEmptyIList())
                {
                    BoundingPlanes bp_OriginalSolid = null;
                    List<FaceInfo> allFacesOriginal = null;

                    BoundingPlanes bp = BoundaryPlanesParser.Parse(pV, facesAll);
                    if (bp != null)
                    {

                        // The original geometry is read only after bounding planes have been
                        // found.
                        List<Solid> solidsOriginal = SolidsExtractor.Get(beam, t, SolidOriginalExtractionFunc);
                        allFacesOriginal = BeamFacesCollector.Provide(solidsOriginal);

                        // A visible face is kept if it lies on some original face within 0.0001 by
                        // point comparison, or if it lies on a side plane of bp. The filtered list
                        // feeds only the bounding faces; Faces keeps the full list.
                        List<FaceInfo> facesAll_filtered = facesAll
                            .FindAll(x => allFacesOriginal.Any(f => FaceUtils.IsOnFaceByPointDoubleCompare(f.F, x.F, 0.0001)) || bp.FaceIsOnSidePlane(x));

                        BoundingFaces bf = BoundaryFacesParserProvider.Provide(beam)
                        .Parse(pV, bp, facesAll_filtered);

                        // Both plane sets are fitted to the same original faces, the first with
                        // the adjusted vectors and the second with the unadjusted clone, so their
                        // normals can be compared during the correction.
                        bp_OriginalSolid = BoundaryPlanesParser.Parse(pV, allFacesOriginal);
                        BoundingPlanes bpByElementPv = BoundaryPlanesParser.Parse(positionVectorsClone, allFacesOriginal);

                        IParsedBeam parsedBeam = new ParsedBeam(element: beam)
                        {
                            ElementPv = positionVectorsClone,
                            PV = pV,
                            BP = bp,
                            BF = bf,
                            BpOriginalGeometry = bp_OriginalSolid,
                            BpByElementPv = bpByElementPv,
                            Faces = facesAll,
                            JoinedSolid = solids[0],
                            
                        };
                        // Runs last because it reads BpOriginalGeometry and BpByElementPv from the
                        // finished result and replaces planes in BpOriginalGeometry.
                        CorrectOriginalBoundingPlanes(parsedBeam);
                        return parsedBeam;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Moves the Back, Front, Top and Bottom planes of BpOriginalGeometry so the Back-Front
        /// spacing matches width and the Top-Bottom spacing matches height. Each difference is
        /// split evenly between the two planes and then shifted by the element's offset parameters.
        /// Left and Right are not touched. Any exception is caught and ignored, so Parse still
        /// returns the beam.
        /// </summary>
        private void CorrectOriginalBoundingPlanes(IParsedBeam parsedBeam)
        {
            try
            {
                double width = ParsedBeamExtentionMethods.b(parsedBeam);
                double height = ParsedBeamExtentionMethods.h(parsedBeam);
                // If either value equals zero, no correction is made.
                if (!width.IsDoubleEqual(0d) && !height.IsDoubleEqual(0d))
                {
                    double originalWidth = parsedBeam.BpOriginalGeometry.Back.DistanceTo(parsedBeam.BpOriginalGeometry.Front);
                    double originalHeight = parsedBeam.BpOriginalGeometry.Top.DistanceTo(parsedBeam.BpOriginalGeometry.Bottom);
                    if (!width.IsDoubleEqual(originalWidth) || !height.IsDoubleEqual(originalHeight))
                    {
                        // Example: width 0.5 and originalWidth 0.4 give a widthDelta of 0.1, so
                        // backShift and frontShift each start at 0.05. A height equal to the
                        // original height gives zero top and bottom shifts.
                        double widthDelta = width - originalWidth;
                        double heightDelta = height - originalHeight;
                        double backShift = widthDelta / 2d;
                        double frontShift = widthDelta / 2d;
                        double topShift = heightDelta / 2d;
                        double bottomShift = heightDelta / 2d;

                        // Offsets are read by parameter name from the instance or its type. An
                        // offset is added to one plane's shift and subtracted from the opposite
                        // plane's, so it cancels in the sum of the pair and moves the pair instead
                        // of resizing it.
                        double horizontalOffset = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(parsedBeam.E, "Horizontal Offset");
                        double verticalOffset = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(parsedBeam.E, "Vertical Offset");

                        if (!horizontalOffset.IsDoubleEqual(0d))
                        {
                            // If the unadjusted vectors give a Back normal opposite to the one
                            // fitted with the adjusted vectors, the offset sign is reversed.
                            // Continuing the example, a horizontal offset of 0.02 gives a
                            // backShift of 0.07 and a frontShift of 0.03.
                            if (parsedBeam.BpByElementPv.Back.Normal.AreEqual(parsedBeam.BpOriginalGeometry.Back.Normal.Negate()))
                            {
                                horizontalOffset *= -1d;
                            }
                            backShift += horizontalOffset;
                            frontShift -= horizontalOffset;
                        }

                        if (!verticalOffset.IsDoubleEqual(0d))
                        {
                            // The same sign rule applies to the vertical offset, checked on the
                            // Bottom planes.
                            if (parsedBeam.BpByElementPv.Bottom.Normal.AreEqual(parsedBeam.BpOriginalGeometry.Bottom.Normal.Negate()))
                            {
                                verticalOffset *= -1d;
                            }
                            topShift += verticalOffset;
                            bottomShift -= verticalOffset;
                        }

                        // Each plane is rebuilt through its origin moved along its own normal by
                        // its shift, and it keeps the same normal.
                        parsedBeam.BpOriginalGeometry.Front = (parsedBeam.BpOriginalGeometry.Front.Origin + parsedBeam.BpOriginalGeometry.Front.Normal * frontShift)
                            .NewPlane(parsedBeam.BpOriginalGeometry.Front.Normal);
                        parsedBeam.BpOriginalGeometry.Back = (parsedBeam.BpOriginalGeometry.Back.Origin + parsedBeam.BpOriginalGeometry.Back.Normal * backShift)
                            .NewPlane(parsedBeam.BpOriginalGeometry.Back.Normal);
                        parsedBeam.BpOriginalGeometry.Top = (parsedBeam.BpOriginalGeometry.Top.Origin + parsedBeam.BpOriginalGeometry.Top.Normal * topShift)
                            .NewPlane(parsedBeam.BpOriginalGeometry.Top.Normal);
                        parsedBeam.BpOriginalGeometry.Bottom = (parsedBeam.BpOriginalGeometry.Bottom.Origin + parsedBeam.BpOriginalGeometry.Bottom.Normal * bottomShift)
                            .NewPlane(parsedBeam.BpOriginalGeometry.Bottom.Normal);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
