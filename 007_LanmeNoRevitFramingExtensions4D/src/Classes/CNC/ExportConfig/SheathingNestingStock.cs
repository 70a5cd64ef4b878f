/*
 * The stock boards the sheathing is nested on: the part parameter that names a sheathing part's
 * material, the stock board kept for each material, and the side trimming (tongue and groove)
 * entries the stock boards point to by index.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Models.Parameters;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheathingNestingStock
    {
        public IParamInfo MaterialIdParam { get; set; }

        public List<SheathingNestingStockEntry> StockEntries { get; set; } = new List<SheathingNestingStockEntry>();

        public List<PartTrimmingInfoEntry> TongueGrooveEntries { get; set; } = new List<PartTrimmingInfoEntry>();
    }
}
