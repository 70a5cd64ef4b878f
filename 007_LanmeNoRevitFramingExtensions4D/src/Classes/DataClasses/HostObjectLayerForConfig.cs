/*
 * The layer of a host's compound structure that a frame stands in, as stored with the frame: the layer's index,
 * function and width (its compound-structure layer is found again from the host's type), and the names under
 * which this layer's frame parts are kept in the host's frame storage. Written from its callers.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class HostObjectLayerForConfig
    {
        private CompoundStructureLayerInfo _mainLayer;

        public HostObjectLayerForConfig()
        {
        }

        public HostObjectLayerForConfig(Document doc, CompoundStructureLayerInfo mainLayer)
        {
            MainLayer = mainLayer;
        }

        [XmlIgnore]
        public CompoundStructureLayerInfo MainLayer
        {
            get => _mainLayer;
            set
            {
                _mainLayer = value;
                if (value != null)
                {
                    LayerIndex = value.LayerIndex;
                    Width = value.Layer?.Width ?? 0;
                    Function = value.Layer?.Function.ToString() ?? "";
                }
            }
        }

        public int LayerIndex { get; set; } = -1;

        /// <summary>
        /// The framed layer's width (its stored width when its layer is not found again).
        /// </summary>
        public double GetCurrentLayerWidth() => MainLayer?.Layer?.Width ?? Width;

        [XmlIgnore]
        public bool IsInCoreBoundary => MainLayer?.IsInCoreBoundary ?? false;

        [XmlIgnore]
        public bool IsExteriorFromCore => MainLayer?.IsExteriorFromCore ?? false;

        public double Width { get; set; }

        public string Function { get; set; } = "";

        /// <summary>
        /// The storage names of this layer's frame parts.
        /// </summary>
        [XmlIgnore]
        public HostObjectLayerDictionaryNames DicNames => new HostObjectLayerDictionaryNames($"Layer{LayerIndex}_");

        /// <summary>
        /// Finds the layer again in the host's type by its index.
        /// </summary>
        public void Refresh(HostObjAttributes hostType)
        {
            if (hostType == null || LayerIndex < 0) return;
            var layer = hostType.GetAllLayers()?.FirstOrDefault(x => x.LayerIndex == LayerIndex);
            if (layer != null) _mainLayer = layer;
        }

        public bool IsSameLayer(HostObjectLayerForConfig other) => other != null && other.LayerIndex == LayerIndex;
    }
}
