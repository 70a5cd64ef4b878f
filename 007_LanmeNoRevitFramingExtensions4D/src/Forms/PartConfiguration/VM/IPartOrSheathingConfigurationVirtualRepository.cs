/*
 * Looks up the part or sheathing configuration of a frame host layer, and all configurations a
 * layer type can take.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public interface IPartOrSheathingConfigurationVirtualRepository
    {
        PartOrSheathingConfiguration GetConfiguration(HostObjectLayerConfigVM layerConfig);

        List<PartOrSheathingConfiguration> GetAllConfigurations(FrameLayerType layerType);
    }
}
