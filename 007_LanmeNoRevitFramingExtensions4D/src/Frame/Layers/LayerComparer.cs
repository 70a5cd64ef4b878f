/*
 * Tells whether two descriptions stand for the same layer of a compound structure: the same
 * function, width, material and place beside the core. A link row stored with a type is matched
 * to the type's live layers this way, and so are layers of two hosts of the same type.
 */
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Frame.Layers
{
    public static class LayerComparer
    {
        public static bool IsEqual(Document doc, HostObjectLayerConfigVM row, CompoundStructureLayerInfo layer)
        {
            if (row == null || layer == null || layer.Layer == null)
            {
                return false;
            }
            return row.Function == layer.Layer.Function.ToString() &&
                row.ThickensApi.IsDoublesEqual(layer.Layer.Width) &&
                row.IsInCoreBoundary == layer.IsInCoreBoundary &&
                row.IsExteriorFromCore == layer.IsExteriorFromCore &&
                (doc == null || row.MaterialName == layer.GetMaterialName(doc));
        }

        public static bool IsEqual(Document doc, CompoundStructureLayerInfo layer, HostObjectLayerConfigVM row)
        {
            return IsEqual(doc, row, layer);
        }

        public static bool IsEqual(Document doc, CompoundStructureLayerInfo first, CompoundStructureLayerInfo second)
        {
            if (first == null || second == null || first.Layer == null || second.Layer == null)
            {
                return false;
            }
            if (ReferenceEquals(first, second))
            {
                return true;
            }
            return first.Layer.Function == second.Layer.Function &&
                first.Layer.Width.IsDoublesEqual(second.Layer.Width) &&
                first.IsInCoreBoundary == second.IsInCoreBoundary &&
                first.IsExteriorFromCore == second.IsExteriorFromCore &&
                (doc == null ? first.Layer.MaterialId == second.Layer.MaterialId : first.GetMaterialName(doc) == second.GetMaterialName(doc));
        }
    }
}
