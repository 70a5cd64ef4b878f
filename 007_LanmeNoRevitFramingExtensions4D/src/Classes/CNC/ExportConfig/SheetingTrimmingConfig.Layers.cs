/*
 * Which trimming of the sheathing trimming configuration a tab edits: its id and the sheathing
 * layers (1 the nearest the core, to 5) it holds for. A copy made from a tab holds for the layers
 * its source does not (SheathingTrimmingTreeNodeBuilder).
 */
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class SheetingTrimmingConfig
    {
        public string Uid { get; set; }

        public LayerTypeUtilizationItem ValidForLayers { get; set; } = new LayerTypeUtilizationItem(LayerType.Framing);
    }
}
