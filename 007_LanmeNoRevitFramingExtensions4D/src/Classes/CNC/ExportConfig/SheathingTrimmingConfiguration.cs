/*
 * The sheathing trimming settings of an advanced configuration: one trimming for each sheathing
 * layer counted from the core (1 the nearest, at most 10); layers beyond the last use the last.
 */
using System;
using System.Collections.Generic;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheathingTrimmingConfiguration
    {
        public List<SheetingTrimmingConfig> ConfigItems { get; set; } = new List<SheetingTrimmingConfig>();

        /// <summary>
        /// The trimming of the sheathing layer sheathingIndexFromCore (from 1) on either side of the
        /// core; the same trimmings hold on both sides, whatever layerType is.
        /// </summary>
        public SheetingTrimmingConfig GetConfigurationByLayerIndex(LayerType layerType, int sheathingIndexFromCore)
        {
            AddMissingConfigItems();
            var index = Math.Min(Math.Max(sheathingIndexFromCore - 1, 0), ConfigItems.Count - 1);
            return ConfigItems[index];
        }

        /// <summary>Gives the configuration at least one trimming, each with an item for every kind of edge.</summary>
        public void AddMissingConfigItems()
        {
            if (ConfigItems.Count == 0)
            {
                ConfigItems.Add(new SheetingTrimmingConfig());
            }
            ConfigItems.ForEach(x => x.AddMissingConfigItems());
        }
    }
}
