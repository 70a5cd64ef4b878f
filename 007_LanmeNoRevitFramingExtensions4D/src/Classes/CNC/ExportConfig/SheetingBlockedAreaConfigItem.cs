/*
 * The area kept free of nails along one kind of sheathing edge (SheetingTrimmingType): its width
 * for each sheathing layer counted from the core (1 the nearest); a layer without one keeps none.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheetingBlockedAreaConfigItem
    {
        public SheetingTrimmingType TrimmingType { get; set; }

        public List<double> BlockedAreaOffsets { get; set; } = new List<double>();

        public double GetBlockedAreaOffset(int sheathingIndexFromCore)
        {
            var index = sheathingIndexFromCore - 1;
            return index >= 0 && index < BlockedAreaOffsets.Count ? BlockedAreaOffsets[index] : 0d;
        }
    }
}
