/*
 * The area kept free of nails along one edge of the sidings (SidingTrimmingType): its width from
 * the edge; 0 keeps none.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SidingBlockedAreaConfigItem
    {
        public SidingTrimmingType Type { get; set; }

        public double BlockedAreaOffset { get; set; }
    }
}
