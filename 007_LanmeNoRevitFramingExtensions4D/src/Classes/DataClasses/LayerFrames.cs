/*
 * The layers of a host that carry a frame, as kept in the host's frame storage; after reading, each finds its
 * compound-structure layer again in the host's type. Written from TotalFrameUtils and TotalFrame.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class LayerFrames
    {
        public List<HostObjectLayerForConfig> FramedLayers { get; set; } = new List<HostObjectLayerForConfig>();

        public void RefreshLayers(HostObjAttributes hostType)
        {
            FramedLayers.ForEach(x => x.Refresh(hostType));
        }

        public void Add(HostObjectLayerForConfig layer)
        {
            if (layer != null && !FramedLayers.Any(x => x.IsSameLayer(layer))) FramedLayers.Add(layer);
        }

        public void Remove(HostObjectLayerForConfig layer)
        {
            FramedLayers.RemoveAll(x => x.IsSameLayer(layer));
        }
    }
}
