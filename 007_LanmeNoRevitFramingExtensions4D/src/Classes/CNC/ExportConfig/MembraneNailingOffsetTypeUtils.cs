/*
 * Extension method that turns a membrane nailing offset value into its position string: "1" or "2"
 * for the two listed values, and "-" for any other value.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public static class MembraneNailingOffsetTypeUtils
    {
        public static string GetPossition(this MembraneNailingOffsetType offsetType)
        {
            switch (offsetType)
            {
                case MembraneNailingOffsetType.FromTopEdge_Nr1: return "1";
                case MembraneNailingOffsetType.VerticalEdge_Nr2: return "2";
                default: return "-";
            }
        }
    }
}
