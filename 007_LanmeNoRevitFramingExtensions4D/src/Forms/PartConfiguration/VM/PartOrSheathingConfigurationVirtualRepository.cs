/*
 * Wraps two typed configuration stores, one for sheathing view models and one for part view
 * models, behind one lookup that chooses by layer type. Both stores are fixed at construction,
 * either passed in or taken from each type's GetRepository. Every result is a
 * PartOrSheathingConfiguration with the chosen store's item in one slot, null in the other, and
 * the layer type attached, so callers must read the slot that IsSheathing selects.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class PartOrSheathingConfigurationVirtualRepository : IPartOrSheathingConfigurationVirtualRepository
    {
        private PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM> _sheathingConfigRepository;
        private PartOrSheathingConfigurationVmRepository<PartConfigurationVM> _partConfigRepository;

        public PartOrSheathingConfigurationVirtualRepository(PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM> sheathingConfigRepository = null,
            PartOrSheathingConfigurationVmRepository<PartConfigurationVM> partOrSheathingConfigRepository = null)
        {
            // Null arguments fall back to GetRepository, so the parameterless call needs no setup
            // while tests can pass their own stores.
            _sheathingConfigRepository = sheathingConfigRepository ?? PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository();
            _partConfigRepository = partOrSheathingConfigRepository ?? PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository();
        }

        public PartOrSheathingConfiguration GetConfiguration(HostObjectLayerConfigVM layerConfig)
        {
            // A null layer yields null rather than a wrapper with two empty slots.
            if (layerConfig == null)
            {
                return null;
            }

            if (layerConfig.FramingLayerType.IsSheathing())
            {
                return new PartOrSheathingConfiguration(
                    _sheathingConfigRepository.GetConfiguration(layerConfig),
                    null, layerConfig.FramingLayerType);
            }

            // Any layer type for which IsSheathing is false, not only part types, is looked up in
            // the part store.
            return new PartOrSheathingConfiguration(
                null,
                _partConfigRepository.GetConfiguration(layerConfig),
                layerConfig.FramingLayerType);
        }

        public List<PartOrSheathingConfiguration> GetAllConfigurations(FrameLayerType layerType)
        {
            List<PartOrSheathingConfiguration> result;

            if (layerType.IsSheathing())
            {
                // Each stored entry's Item becomes one wrapper tagged with the requested layer
                // type; an empty store gives an empty list.
                result = _sheathingConfigRepository.Configurations.Select(
                    x => new PartOrSheathingConfiguration(x.Item, null, layerType)
                ).ToList();
            }
            else
            {
                result = _partConfigRepository.Configurations.Select(
                    x => new PartOrSheathingConfiguration(null, x.Item, layerType)
                ).ToList();
            }

            return result;
        }
    }
}
