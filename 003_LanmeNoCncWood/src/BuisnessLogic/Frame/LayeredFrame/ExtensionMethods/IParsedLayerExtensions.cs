/*
 * Extension helpers that read the parsed layers of a frame. They list a layer's parsed elements,
 * turn its nailing-free zone members into widened bounding planes, find the inner framed layer
 * that sheathing is nailed to, and count same-type layers up to the core. The last two walk the
 * FrameLayerM chain through NextInnerLayer, starting after FirstLayer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.CollectionExtensions;
using LanmeNo.GeometryAnalyzer.ExtensionMethods;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.LayeredFrame.ExtensionMethods
{
    public static class IParsedLayerExtensions
    {
        public static IEnumerable<IParsedElement> GetLayerParsedElements(this IParsedLayer layer)
        {
            // A null layer or an unrecognised layer type yields an empty list, but a recognised
            // layer whose collection is null yields null, which GetNailingFreeZones absorbs with
            // null-conditional access.
            if (layer != null)
            {
                if (layer is ParsedFaramingLayer)
                {
                    var parsedBeams = (layer as ParsedFaramingLayer).ParsedBeams;

                    if (parsedBeams == null) return null;

                    return parsedBeams.Select(x => x.ParsedBeam);
                }
                if (layer is ParsedLayerPaneling)
                {
                    var sheets = (layer as ParsedLayerPaneling).Sheets;

                    if (sheets == null) return null;

                    return sheets.Select(x => x);
                }
            }

            return new List<IParsedElement>();
        }

        public static List<BoundingPlanes> GetNailingFreeZones(this IParsedLayer layer, BoundingPlanes frameBp)
        {
            var result = new List<BoundingPlanes>();

            // Any exception ends the loop, and the zones already built are returned.
            try
            {
                var nailingFreeZoneElements = layer?.GetLayerParsedElements()?.FindAllExt(x => x.IsNailingFreeZoneMember())?.ToList();

                if (nailingFreeZoneElements != null)
                {
                    var frameDirection = frameBp.Back.Normal;

                    foreach (var nczBeam in nailingFreeZoneElements)
                    {
                        if (nczBeam.BP == null) continue;

                        // Each zone member's planes are copied, so the member itself is not
                        // changed, then offset by 100 along the frame's back normal and by 100
                        // along its negation. Members without bounding planes are skipped.
                        var bp = new BoundingPlanes(nczBeam.BP.Left, nczBeam.BP.Right, nczBeam.BP.Top, nczBeam.BP.Bottom, nczBeam.BP.Front, nczBeam.BP.Back);
                        bp.OffsetPlane(frameDirection, 100);
                        bp.OffsetPlane(frameDirection.Negate(), 100);

                        result.Add(bp);
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        public static IParsedLayer FindInnerFramedNailToLayer(this IParsedLayer layer, IParsedHost parsedFrame)
        {
            // The search goes inward from the layer after FirstLayer through the FrameLayerM
            // overload. The FrameLayerM it finds is mapped back to the parsed layer whose layers
            // contain it; the result is null when nothing is found.
            var nailingLayer = layer.FirstLayer().NextInnerLayer.FindInnerFramedNailToLayer();

            if (nailingLayer == null) return null;

            return parsedFrame.ParsedLayers.Find(parsedLayer => parsedLayer.GetLayers().Any(frameLayerM => frameLayerM.Equals(nailingLayer)));
        }
        
        //count number of layers of certain type, within core, starting from FirstLayer()
        public static int GetLayerIndexByTypeFromCore(this IParsedLayer layer)
        {
            int layerIndex = 0;

            if (layer != null)
            {
                // For a chain F, A(type X), B(type Y), C(type X), main, a layer of type X gets 2.
                // F itself and the main layer are not counted, and a null layer gives 0.
                layerIndex = layer.FirstLayer().NextInnerLayer.CountByLayerTypeFromCore(layer.GetFramesConfigType(), 0);
            }

            return layerIndex;
        }

        //count number of layers of certain type, within core, starting from FirstLayer()
        private static int CountByLayerTypeFromCore(this FrameLayerM layer,

            Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType layerType, int count)
        {
            // Recursion ends at the main layer, which is not counted, or at the end of the chain.
            if (layer.IsMain)
            {
                return count;
            }

            if (layer.FramesConfigType == layerType) count++;

            if (layer.NextInnerLayer != null) return layer.NextInnerLayer.CountByLayerTypeFromCore(layerType, count);
            
            return count;
        }
    }
}
