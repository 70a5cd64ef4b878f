/*
 * The stock sheathing parts are nested onto: the parameter whose value on a part names the stock
 * material it is cut from, the stock boards by material id, and the trimming entries the boards
 * refer to by index.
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
