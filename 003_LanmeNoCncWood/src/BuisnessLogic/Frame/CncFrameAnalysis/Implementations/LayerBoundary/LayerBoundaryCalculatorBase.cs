/*
 * Picks the boundary calculator for a host type and, for frames that support it, derives a layer's
 * corner points and outline from the layer's bounding planes. Subclasses first set parsedLayer.BP
 * and then call CalculateCommon. CalculateCommon intersects BP with the layer's two face planes,
 * which GetPlanesOrdered sorts along the frame normal. From those intersections it fills the
 * internal and external corner sets and the profile contour.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.LayerBoundary
{
    public abstract class LayerBoundaryCalculatorBase
    {
        public abstract IParsedLayer Calculate(IParsedHost parsedFrame, IParsedLayer parsedLayer);

        /// <summary>
        /// BTLx, DSTV, HSB and Part hosts get the pass-through calculator. Every other host type
        /// gets the actual-extent calculator when actualLayer is true, and otherwise the one built
        /// from the frame's own bounding planes.
        /// </summary>
        public static LayerBoundaryCalculatorBase GetLayerBoundaryCalculator(HostType hostType, bool actualLayer = false)
        {
            if (hostType == HostType.BTLxFrame || hostType == HostType.DstvFrame ||
                hostType == HostType.HsbFrame || hostType == HostType.Part ||
                hostType == HostType.StructuralPanel || hostType == HostType.StructuralFraming || hostType == HostType.Beam)
            {
                return LayerBoundaryCalculatorDummy.Create();
            }
            else
            {
                if (actualLayer)
                {
                    return new ActualLayerBoundaryCalculator();
                }
                else
                {
                    return new LayerBoundaryCalculator();
                }
            }
        }

        protected IParsedLayer CalculateCommon(IParsedHost parsedFrame, IParsedLayer parsedLayer)
        {
            // After ordering, the second plane is used as the L side and the first as R.
            // LayerBoundaryCalculator repeats the same indexing when it builds BP, so the two
            // places must agree.
            var planes = GetPlanesOrdered(parsedFrame, parsedLayer);
            var planeL = planes[1];
            var planeR = planes[0];

            List<Autodesk.Revit.DB.XYZ> layerCornerPoints = new List<Autodesk.Revit.DB.XYZ>();
            List<Autodesk.Revit.DB.XYZ> layerCornerPointsOtherSide = new List<Autodesk.Revit.DB.XYZ>();
            if (parsedLayer.BP != null)
            {
                layerCornerPoints = parsedLayer.BP.GetCornerPointsOfPlanesIntersectingPlane(planeL);
                layerCornerPointsOtherSide = parsedLayer.BP.GetCornerPointsOfPlanesIntersectingPlane(planeR);
            }
            // Both sides need corners. If either list is empty, or BP was null, the layer is
            // returned with its boundary points and contour left as they were. Each list is read
            // as four corners in the order bottom-left, top-left, top-right, bottom-right, so a
            // list with fewer than four points would throw here.
            if (!CollectionUtils.IsNullOrEmptyIList(layerCornerPoints) && !CollectionUtils.IsNullOrEmptyIList(layerCornerPointsOtherSide))
            {
                parsedLayer.InternalBoundaryPoints = new BoundaryPointsByFrame();
                parsedLayer.InternalBoundaryPoints.BLP = layerCornerPoints[0];
                parsedLayer.InternalBoundaryPoints.TLP = layerCornerPoints[1];
                parsedLayer.InternalBoundaryPoints.TRP = layerCornerPoints[2];
                parsedLayer.InternalBoundaryPoints.BRP = layerCornerPoints[3];

                parsedLayer.ExternalBoundaryPoints = new BoundaryPointsByFrame();
                parsedLayer.ExternalBoundaryPoints.BLP = layerCornerPointsOtherSide[0];
                parsedLayer.ExternalBoundaryPoints.TLP = layerCornerPointsOtherSide[1];
                parsedLayer.ExternalBoundaryPoints.TRP = layerCornerPointsOtherSide[2];
                parsedLayer.ExternalBoundaryPoints.BRP = layerCornerPointsOtherSide[3];

                // The contour is built from the external corners as traversed by GetContourByCC,
                // placed on planeL, using the frame vector picked for planeL's normal.
                parsedLayer.ProfileContour = ProfileByVectorsAnalyzer.GetProfileByVectors(parsedLayer.ExternalBoundaryPoints.GetContourByCC(), planeL, parsedFrame.Frame.GetFrameVectors().GetPV(planeL.Normal), true);
            }
            return parsedLayer;
        }

        protected List<Plane> GetPlanesOrdered(IParsedHost parsedFrame, IParsedLayer parsedLayer)
        {
            return new List<Plane> { parsedLayer.ExternalFromCoreP, parsedLayer.InternalFromCoreP }.OrderPlanes(parsedFrame.FrameVectors.Normal);
        }
    }
}
