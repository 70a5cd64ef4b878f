/*
 * The element naming settings of an advanced configuration: one item for each kind of host layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class ElementIdNameConfig
    {
        public List<ElementIdNameConfigItem> ConfigItems { get; set; } = new List<ElementIdNameConfigItem>();

        /// <summary>Adds a default item for each kind of host layer the list lacks.</summary>
        public void AddMissingConfigItems()
        {
            foreach (var layerType in Enum.GetValues(typeof(HostNamingLayerType)).Cast<HostNamingLayerType>().Distinct())
            {
                if (layerType != HostNamingLayerType.Invalid && !ConfigItems.Any(x => x.HostLayerType == layerType))
                {
                    ConfigItems.Add(new ElementIdNameConfigItem { HostLayerType = layerType });
                }
            }
        }
    }
}
