/*
 * Records, for each sheathing layer of a layered frame, the nailing-free zone elements held by the
 * layers farther out from the main layer. Collect finds the main layer once. For every non-main
 * sheathing layer it then calls CollectFromLayersAbove, which walks away from the main layer and
 * gathers each non-sheathing layer's own zone list through AggregateNailingFreeZones. Results are
 * appended to the layer's LayerNailingFreeZoneElements, so calling Collect twice adds the same
 * elements again.
 */
using System;
using System.Collections.Generic;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CollectionExtensions;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.MembersCollection;

internal class SheathingNailingFreeZonesCollector
{
    private SheathingNailingFreeZonesCollector()
    {
    }

    public static SheathingNailingFreeZonesCollector Create()
    {
        return new SheathingNailingFreeZonesCollector();
    }

    internal void Collect(ICncFrame layeredHost)
    {
        var mainLayerIndex = layeredHost.GetLayers().FindIndex(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
        // Without a main layer that has main elements there is no side to measure from, so nothing
        // is collected.
        if (mainLayerIndex <= -1) return;

        for (int currentLayerIdx = 0; currentLayerIdx < layeredHost.GetLayers().Count; currentLayerIdx++)
        {
            if (layeredHost.GetLayers()[currentLayerIdx].IsMain || !layeredHost.GetLayers()[currentLayerIdx].IsSheating()) continue;
            List<Element> nailingFreeZoneElements = CollectFromLayersAbove(layeredHost, currentLayerIdx, mainLayerIndex);
            if (nailingFreeZoneElements.IsNotEmpty())
            {
                layeredHost.GetLayers()[currentLayerIdx].LayerNailingFreeZoneElements.AddRange(nailingFreeZoneElements);
            }
        }
    }

    private List<Element> CollectFromLayersAbove(ICncFrame layeredHost, int currentLayerIndex, int mainLayerIndex)
    {
        var result = new List<Element>();

        try
        {
            // The first and last layers never receive zones. With five layers and the main layer
            // at 2, layer 1 takes layer 0's zones and layer 3 takes layer 4's.
            if (currentLayerIndex > 0 && currentLayerIndex < layeredHost.GetLayers().Count - 1)
            {
                if (currentLayerIndex < mainLayerIndex)
                {
                    for (int closest = currentLayerIndex - 1; closest >= 0; closest--)
                    {
                        result.AddRange(AggregateNailingFreeZones(layeredHost.GetLayers()[closest]));
                    }
                }
                else
                {
                    for (int closest = currentLayerIndex + 1; closest < layeredHost.GetLayers().Count; closest++)
                    {
                        result.AddRange(AggregateNailingFreeZones(layeredHost.GetLayers()[closest]));
                    }
                }
            }
        }
        catch (Exception)
        {
        }

        return result;
    }

    private List<Element> AggregateNailingFreeZones(FrameLayerM otherLayer)
    {
        // Layers flagged as sheathing by config contribute nothing; for any other layer its own
        // list is returned and its elements are copied into the caller's result.
        if (otherLayer.IsSheatingByConfig()) return new List<Element>();
        return otherLayer.LayerNailingFreeZoneElements;
    }
}
