/*
 * The FrameLayerM members that need HelperUtils: the component type of an element
 * by the layer's frame configuration, and CreateLayer, which makes the single main layer of a
 * frame built from chosen elements and types each element.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public partial class FrameLayerM
    {
        /// <summary>
        /// The main layer of a frame made of the given elements and parts; null when both are empty.
        /// Each element's component type is read from the element itself, as the frame has no
        /// total frames to ask.
        /// </summary>
        public static FrameLayerM CreateLayer(ICncFrame parentFrame, List<Element> frameElements, List<Part> frameParts)
        {
            if (!frameElements.IsNotEmpty() && !frameParts.IsNotEmpty())
            {
                return null;
            }

            var layer = Init(parentFrame, 0).SetLayerDesignationType(LayerDesignationType.MainFrame);
            layer.LayerElements = frameElements ?? new List<Element>();
            layer.LayerParts = frameParts ?? new List<Part>();
            layer.LayerPartsWithExcluded = new List<Part>(layer.LayerParts);
            bool rotated90Clockwise = parentFrame?.FrameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportRotated90Clocwise ?? false;
            foreach (var element in layer.LayerElements)
            {
                if (!layer.BeamComponentTypesByFrameConfig.ContainsKey(element.UniqueId))
                {
                    layer.BeamComponentTypesByFrameConfig.Add(element.UniqueId, layer.DefineTypesByFrameConfigType(element, null, rotated90Clockwise));
                }
            }
            return layer;
        }

        public ComponentType DefineTypesByFrameConfigType(Element e, List<TotalFrame> layerTotalFrames, bool rotated90Clockwise)
        {
            return HelperUtils.DefineTypesByFrameConfigType(this, e, layerTotalFrames, rotated90Clockwise);
        }
    }
}
