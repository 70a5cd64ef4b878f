/*
 * Bounds the layer by the real extent of what it contains rather than by the frame's planes. It
 * builds one box from the layer's elements and one from its parts, then merges them into
 * parsedLayer.BP before CalculateCommon runs.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.LayerBoundary
{
    public class ActualLayerBoundaryCalculator : LayerBoundaryCalculatorBase
    {
        public override IParsedLayer Calculate(IParsedHost parsedFrame, IParsedLayer parsedLayer)
        {
            List<Part> lps = parsedLayer.LayerParts();

            List<BoundingPlanes> boundingPlanesList = new List<BoundingPlanes>();

            // The as cast turns elements that are not FamilyInstance into null entries. The
            // resulting box is kept only when it is not null.
            BoundingPlanes panelsBP = BoundingPlanesUtils.CreateBoundingPlanes(parsedLayer.GetLayers()
                .SelectMany(l => l.LayerElements)
                .Select(e => e as FamilyInstance).ToList(), parsedFrame.FrameVectors);
            if (panelsBP != null)
            {
                boundingPlanesList.Add(panelsBP);
            }
            // Each part gets its own bounding planes in frame vectors, and these are then merged
            // into one set.
            BoundingPlanes partsBP = BoundingPlanesUtils.CreateBoundingPlanes(lps.Select(lp => BoundingPlanesUtils.CreateBoundingPlanes(lp, parsedFrame.FrameVectors)).ToList(), parsedFrame.FrameVectors);
            if (partsBP != null)
            {
                boundingPlanesList.Add(partsBP);
            }
            parsedLayer.BP = BoundingPlanesUtils.CreateBoundingPlanes(boundingPlanesList, parsedFrame.FrameVectors);
            return CalculateCommon(parsedFrame, parsedLayer);
        }
    }
}
