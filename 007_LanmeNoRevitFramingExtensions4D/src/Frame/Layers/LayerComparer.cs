/*
 * Tells whether two descriptions stand for the same layer of a compound structure: the same
 * function, width, material and place beside the core. A link row stored with a type is matched
 * to the type's live layers this way, and so are layers of two hosts of the same type.
 */
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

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

        /// <summary>
        /// A frame's layer record against a layer: its layer when found again, else its stored function and width.
        /// </summary>
        public static bool IsEqual(Document doc, HostObjectLayerForConfig layerInfo, CompoundStructureLayerInfo layer)
        {
            if (layerInfo == null || layer == null || layer.Layer == null)
            {
                return false;
            }
            if (layerInfo.MainLayer != null)
            {
                return IsEqual(doc, layerInfo.MainLayer, layer);
            }
            return layerInfo.Function == layer.Layer.Function.ToString() && layerInfo.Width.IsDoublesEqual(layer.Layer.Width);
        }

        public static bool IsEqual(Document doc, CompoundStructureLayerInfo layer, HostObjectLayerForConfig layerInfo)
        {
            return IsEqual(doc, layerInfo, layer);
        }

        public static bool IsEqual(Document doc, HostObjectLayerForConfig first, HostObjectLayerForConfig second)
        {
            if (first == null || second == null)
            {
                return false;
            }
            if (second.MainLayer != null)
            {
                return IsEqual(doc, first, second.MainLayer);
            }
            if (first.MainLayer != null)
            {
                return IsEqual(doc, second, first.MainLayer);
            }
            return first.LayerIndex == second.LayerIndex && first.Function == second.Function && first.Width.IsDoublesEqual(second.Width);
        }

        public static bool IsEqual(HostObjectLayerForConfig first, HostObjectLayerForConfig second)
        {
            return IsEqual(null, first, second);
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
