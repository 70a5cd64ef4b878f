/*
 * A layer of a host that a framing run is asked to frame: the host, the layer in its compound structure, the
 * framing configuration found for it and the layer's link configuration, the layer types asked for, whether the
 * layer can be framed (or why not), and the configuration name a host parameter asked for instead. Written from
 * the layer providers that make it.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class FrameLayerData
    {
        public FrameLayerData(FramingHost frameHost, CompoundStructureLayerInfo layer, FrameConfigurationInfo framingConfiguration,
            PreFrameValidationError validationError, HostObjectLayerConfigVM layerConfig, FrameLayerType[] frameLayerTypes,
            string configurationNameFromParameter = "")
        {
            FrameHost = frameHost;
            Layer = layer;
            FramingConfiguration = framingConfiguration;
            ValidationError = validationError;
            LayerConfig = layerConfig;
            FrameLayerTypes = frameLayerTypes ?? new FrameLayerType[0];
            ConfigurationNameFromParameter = configurationNameFromParameter ?? "";
        }

        public FramingHost FrameHost { get; }

        public CompoundStructureLayerInfo Layer { get; }

        public FrameConfigurationInfo FramingConfiguration { get; }

        public PreFrameValidationError ValidationError { get; }

        public HostObjectLayerConfigVM LayerConfig { get; }

        public FrameLayerType[] FrameLayerTypes { get; }

        public string ConfigurationNameFromParameter { get; }

        public bool IsValid => ValidationError == PreFrameValidationError.Valid;
    }
}
