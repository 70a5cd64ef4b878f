using System;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// A layer picked in the host type links grid: where it was picked, its layer type and the configurations
    /// it is linked to.
    /// </summary>
    public class LayerSelectedEventArgs : EventArgs
    {
        public LayerSelectedEventArgs(LayerSelectionSource selectionSource, HostObjectLayerConfigVM layer)
        {
            SelectionSource = selectionSource;
            LayerType = layer.FramingLayerType;
            FramingConfigName = layer.ConfigurationName;
            SheathingPanelingConfigName = layer.SheathingConfigurationName;
        }

        public LayerSelectionSource SelectionSource { get; }

        public FrameLayerType LayerType { get; }

        public string FramingConfigName { get; }

        public string SheathingPanelingConfigName { get; }
    }
}
