/*
 * The nailer marking settings of an advanced configuration: one item for the vertical and one for
 * the horizontal nailers.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class NailersMarkingConfig
    {
        public List<NailersMarkingConfigItem> ConfigItems { get; set; } = new List<NailersMarkingConfigItem>();

        /// <summary>Adds an item that marks nothing for each nailer direction the list lacks.</summary>
        public void AddMissingConfigItems()
        {
            foreach (var layerType in new[] { MarkingLayerType.VerticalNailers_Nr1, MarkingLayerType.HorizontalNailers_Nr2 })
            {
                if (!ConfigItems.Any(x => x.LayerType == layerType))
                {
                    ConfigItems.Add(new NailersMarkingConfigItem { LayerType = layerType });
                }
            }
        }
    }
}
