/*
 * Finds the layer of a connecting wall at which a given layer of the current wall stops at a join.
 * The connecting wall's layers are ordered by the walls' orientation and narrowed to the side
 * facing the current layer. They are then scanned in order for the first layer the current layer
 * cannot pass. An exception, an empty candidate list or a scan with no stopping layer gives null.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public class LayersByPriorityJoiner
    {
        public static CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallsLayer,
            HostObject currentWall,
            HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection)
        {
            try
            {
                var layersToAnalyze = GetLayersToAnalyze(currentWallsLayer, currentWall, connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection);

                for (int i = 0; i < layersToAnalyze.Count; i++)
                {
                    var passThroughLayer = layersToAnalyze[i];
                    // CanPass returns true when the candidate's function orders above the current
                    // layer's. The first candidate ordering at or below it is returned. Example:
                    // for a non-core Finish1 layer meeting Finish2 then Insulation, Finish2 is
                    // passed and Insulation is returned.
                    if (!CanPass(currentWallsLayer, passThroughLayer)) return passThroughLayer;
                }
            }
            catch { }
            return null;
        }
        private static List<CompoundStructureLayerInfo> GetLayersToAnalyze(CompoundStructureLayerInfo currentWallsLayer,
            HostObject currentWall,
            HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection)
        {
            var wall0ToConnectionVector = currentWallVectorToConnection;
            var wall1ToConnectionVector = connectedWallVectorToConnection;
            // wall0IsFlipped tests the connecting wall's normal against the current wall's vector.
            // wall1IsFlipped tests the current wall's normal against the connected wall's vector.
            // Both flags feed the side choice below.
            var wall0IsFlipped = connectingWall.GetHostObjectNormal().IsVectorPointingToSide(wall0ToConnectionVector);
            var wall1IsFlipped = currentWall.GetHostObjectNormal().IsVectorPointingToSide(wall1ToConnectionVector);
            var wall1Layers = connectingWall.GetAllLayers();
            var wall0Layers = currentWall.GetAllLayers();

            // Reversing the connecting wall's list changes which layer the scan meets first.
            if (wall0IsFlipped) wall1Layers.Reverse();
            if (wall1IsFlipped) wall0Layers.Reverse();

            LayerFunction layersToAnalyze = LayerFunction.All;

            // A core layer considers every layer of the connecting wall. An exterior layer gets
            // External when both flags match and Internal when exactly one is set. An interior
            // layer gets the opposite side.
            if (currentWallsLayer.IsInCoreBoundary)
            {
                layersToAnalyze = LayerFunction.All;
            }
            else if (currentWallsLayer.IsExteriorFromCore)
            {
                if (wall1IsFlipped) layersToAnalyze = wall0IsFlipped ? LayerFunction.External : LayerFunction.Internal;
                else layersToAnalyze = wall0IsFlipped ? LayerFunction.Internal : LayerFunction.External;
            }
            else
            {
                if (wall1IsFlipped) layersToAnalyze = wall0IsFlipped ? LayerFunction.Internal : LayerFunction.External;
                else layersToAnalyze = wall0IsFlipped ? LayerFunction.External : LayerFunction.Internal;
            }
            return FilterLayers(wall1Layers, layersToAnalyze);
        }
        private static List<CompoundStructureLayerInfo> FilterLayers(List<CompoundStructureLayerInfo> layers, LayerFunction layersToAnalyze)
        {
            // Both filters drop core layers and keep list order. All returns the same list
            // unfiltered.
            if (layersToAnalyze == LayerFunction.Internal) return layers.FindAll(x => !x.IsInCoreBoundary && !x.IsExteriorFromCore);
            else if (layersToAnalyze == LayerFunction.External) return layers.FindAll(x => !x.IsInCoreBoundary && x.IsExteriorFromCore);
            else return layers;
        }

        private static bool CanPass(CompoundStructureLayerInfo currentWallsLayer, CompoundStructureLayerInfo passThroughLayer)
        {
            bool canPassThrough = false;
            // A core current layer passes every non-core layer. It stops only at a core layer
            // whose function orders at or below its own, while a non-core current layer stops at
            // any such layer.
            if (currentWallsLayer.IsInCoreBoundary)
            {
                if (passThroughLayer.IsInCoreBoundary)
                {
                    canPassThrough = passThroughLayer.Layer.Function <= currentWallsLayer.Layer.Function;
                }

            }
            else
            {
                canPassThrough = passThroughLayer.Layer.Function <= currentWallsLayer.Layer.Function;
            }
            return !canPassThrough;
        }
    }
}
