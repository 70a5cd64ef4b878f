/*
 * Parses a Revit beam element into a description read in a local frame whose right, top and
 * opposite-fence directions lie along the X, Y and Z axes. Position vectors come first, then
 * solids are extracted through the accumulated transform, their faces are collected and boundary
 * planes are parsed from them. The frame is then shifted so the table fence line starts at the
 * origin, and extraction and parsing repeat. Boundary faces are built from faces that match the
 * original geometry or lie on a side plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    public class BeamParserWithTransformToXYZBaseAndLeftPointOnZero : IBeamParserBase
    {
        public IValueProvider<Element, IPositionVectorsCalculator> PositionVectorsCalculatorProvider { get; set; }
        public ISolidExtractor SolidsExtractor { get; set; }
        public IValueProvider<List<Solid>, List<FaceInfo>> BeamFacesCollector { get; set; }
        public IBoundingPlanesParser BoundaryPlanesParser { get; set; }
        public IValueProvider<Element, IBoundingFacesParser> BoundaryFacesParserProvider { get; set; }
        public Func<Element, Transform, List<Solid>> SolidExtractionFunc { get; set; } = SolidUtilities.GetVisibleSolids;
        public Func<Element, Transform, List<Solid>> SolidOriginalExtractionFunc { get; set; } = SolidUtilities.GetOriginalGeometryForFamilyInstance;

        public IParsedBeam Parse(Element member, Transform t)
        {
            // Position vectors are computed in model coordinates, and a null result ends parsing
            // with null.
            var pos = PositionVectorsCalculatorProvider.Provide(member)
                .Calculate(member, Transform.Identity);

            if (pos is null)
                return null;

            var memberT = Transform.Identity;
            
            memberT = TransformUtils.GetTransformToXYZPlane(
                pos.Right, pos.TopSide, pos.FenceSideOp, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ, XYZ.Zero);

            pos.GetTransformTo(memberT);
            
            if (pos.Right.AreEqual(XYZ.BasisX.Negate()))
            {
                var xT = TransformUtils.GetTransformToXPlane(pos.Right, null);
                pos.GetTransformTo(xT);
                pos.AppliedTransform = memberT;
            }
            else if (!pos.Right.IsTwoPointsEqualByDoubleComparison(XYZ.BasisX, 0.0001))
            {
                var xT = TransformUtils.GetTransformToXPlane(pos.Right, null);
                pos.GetTransformTo(xT);
                memberT = xT * memberT;
                pos.AppliedTransform = memberT;
            }
            
            var solids = SolidsExtractor.Get(member, memberT, SolidExtractionFunc);
            var faces = BeamFacesCollector.Provide(solids);

            if (faces.IsNullOrEmptyIList())
                return null;

            var bp = BoundaryPlanesParser.Parse(pos, faces);

            if (bp is null)
                return null;
            
            // move the table fence start point to the origin and recalculate
            var totalP = CurveUtils.GetEndPoint(bp.TableFenceL, 0);
            
            // Prepending the translation applies it last: a start point at (2, 0, 1) gives a shift
            // of (-2, 0, -1).
            memberT =
                Transform.CreateTranslation(XYZ.Zero
                                            - totalP)
                * memberT;
            
            // Solids, faces and planes are rebuilt because the earlier ones were taken before the
            // shift.
            solids = SolidsExtractor.Get(member, memberT, SolidExtractionFunc);
            faces = BeamFacesCollector.Provide(solids);

            bp = BoundaryPlanesParser.Parse(pos, faces);
            
            var d1 = bp.FenceSide.GetDistanceBetweenPlanes(bp.FenceSideOp);
            var d2 = bp.TableSide.GetDistanceBetweenPlanes(bp.TopSide);
            
            // If the fence-to-opposite distance is strictly smaller than the table-to-top
            // distance, say 100 against 200, the sides are swapped and the planes are reparsed
            // from the same faces.
            if (!d1.IsDoublesEqual(d2) && d1 < d2)
            {
                pos.SwapSides();
                bp = BoundaryPlanesParser.Parse(pos, faces);
                
                d1 = bp.FenceSide.GetDistanceBetweenPlanes(bp.FenceSideOp);
                d2 = bp.TableSide.GetDistanceBetweenPlanes(bp.TopSide);
            }
            
            var solidsOriginal = SolidsExtractor.Get(member, memberT, SolidOriginalExtractionFunc);
            
            var allFacesOriginal = BeamFacesCollector.Provide(solidsOriginal);

            // A face is kept when it matches an original-geometry face, either within 0.0001 or
            // exactly, or when it lies on a side plane.
            var allFaces = faces.FindAll(x =>
                allFacesOriginal.Any(f => 
                                         f.F.IsOnFaceByPointDoubleCompare(x.F, 0.0001) 
                                      || f.F.IsFacesEqual(x.F))
                || bp.FaceIsOnSidePlane(x));

            var bf = BoundaryFacesParserProvider.Provide(member)
                .Parse(pos, bp, allFaces);

            return new ParsedBeam(member)
            {
                PV = pos, BP = bp, BF = bf, Faces = faces
            };
        }
    }
}
