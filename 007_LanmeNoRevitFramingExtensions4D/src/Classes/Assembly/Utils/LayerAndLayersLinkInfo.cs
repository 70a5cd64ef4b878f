using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>A layer of a host type together with the framing configuration linked to it.</summary>
    public class LayerAndLayersLinkInfo
    {
        public LayerAndLayersLinkInfo(CompoundStructureLayerInfo layer, HostObjectLayerConfigVM layerWithLinkInfo)
        {
            Layer = layer;
            LayerWithLinkInfo = layerWithLinkInfo;
        }

        public CompoundStructureLayerInfo Layer { get; set; }

        public HostObjectLayerConfigVM LayerWithLinkInfo { get; set; }
    }
}
