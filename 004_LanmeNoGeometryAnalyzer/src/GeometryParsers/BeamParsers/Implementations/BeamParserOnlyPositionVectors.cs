/*
 * Builds an IParsedBeam without reading any solid geometry. The end points of the element's
 * LC_by_Solids curve give the Left and Right planes, and the position vectors give the normals of
 * the other four planes, which all pass through the curve's midpoint.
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

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// Collects bounding planes only by position vectors data, planes is based on element`s instance location and rotation angle
    /// </summary>
    public class BeamParserOnlyPositionVectors : IBeamParserWithMarkingCollector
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
        /// Returns null only when the calculator yields no vectors; exceptions are not caught here.
        /// </summary>
        public IParsedBeam Parse(Element beam, Transform t)
        {
            PositionVectors pV = PositionVectorsCalculatorProvider.Provide(beam).Calculate(beam, t);
            if (pV != null)
            {
                // The result is created first, and its curve is then read back through the
                // IParsedElement interface.
                ParsedBeam parsedBeam = new ParsedBeam(beam) { PV = pV };

                // Curve parameters 0 and 1 select the curve's two end points.
                XYZ line1P1 = CurveUtils.GetEndPoint(((IParsedElement)parsedBeam).LC_by_Solids, 0);
                XYZ line1P2 = CurveUtils.GetEndPoint(((IParsedElement)parsedBeam).LC_by_Solids, 1);
                XYZ line1Vector = VectorUtils.GetVector(line1P1, line1P2);
                // Example: end points (0,0,0) and (10,0,0) give a midpoint of (5,0,0). Left then
                // passes through the origin, facing along the negated line vector, and Right
                // passes through (10,0,0), facing along the line vector.
                XYZ line1MeanPoint = PointUtils.GetMeanPoint(new List<XYZ> { line1P1, line1P2 });

                // Front, Back, Bottom and Top all pass through the same midpoint, each facing
                // along the matching vector of pV, so they carry no section width or height.
                BoundingPlanes bp = new BoundingPlanes
                {
                    Left = PlaneUtils.NewPlane(line1Vector.Negate(), line1P1),
                    Right = PlaneUtils.NewPlane(line1Vector, line1P2),
                    Front = PlaneUtils.NewPlane(pV.Front, line1MeanPoint),
                    Back = PlaneUtils.NewPlane(pV.Back, line1MeanPoint),
                    Bottom = PlaneUtils.NewPlane(pV.Bottom, line1MeanPoint),
                    Top = PlaneUtils.NewPlane(pV.Top, line1MeanPoint),
                };
                ((IParsedElement)parsedBeam).BP = bp;
                // BP is the only plane set filled; BF and Faces stay unset.
                return parsedBeam;
            }

            return null;
        }

    }
}
