/*
 * Holds what WallCoreInfoUtils.Get returns: the widest core layer's cloned center curve, width and
 * material names, plus all layers' summed width.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.CompoundStructureExtensions.WallInfo
{
    // --- DATA CLASS ---
    public class WallCoreInfo
    {
        public Curve CenterLine { get; set; }
        public double CoreWidth { get; set; }
        public double TotalLayerWidth { get; set; }
        public List<string> Materials { get; set; }
    }
}
