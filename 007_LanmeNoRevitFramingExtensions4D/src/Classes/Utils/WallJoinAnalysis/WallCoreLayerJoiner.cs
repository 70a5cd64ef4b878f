/*
 * Matches a current wall's core structural layer to one in a connecting wall and builds the datum
 * plane a connecting layer is measured against. GetConnectedLayer numbers the current layer among
 * its wall's core Structure layers and takes the connecting wall's core Structure layer with the
 * same number. If that number does not exist, it takes the connecting wall's last one.
 * GetConnectedLayer and its helper swallow exceptions and return null.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public class WallCoreLayerJoiner
    {

        public static FrameDatumPlane GetDatumPlane(Curve currentLayerCurve, FramingHost host)
        {
            // Exceptions inside the try are swallowed. If the arc branch throws, the result stays
            // null.
            FrameDatumPlane newDatumPlane = null;
            try
            {
                bool isArcWall = false;
                var wallHost = host.ParentHost as Wall;
                if (wallHost != null)
                {
                    // Only a Wall parent whose direct frame host has an Arc location curve takes
                    // the arc branch. Any other host gets a flat plane.
                    isArcWall = host.DirectFrameHost.GetLocationCurveCurve() is Arc;
                }

                if (isArcWall)
                {
                    newDatumPlane = FrameDatumPlane.GetArcFrameDatumPlane(currentLayerCurve as Arc, host);
                }
                else
                {
                    newDatumPlane = new FrameDatumPlane(host);
                    // The plane keeps the host's normal but passes through the start point of the
                    // layer curve.
                    newDatumPlane.FramePlane = PlaneUtils.NewPlane(newDatumPlane.Normal, CurveUtils.GetEndPoint(currentLayerCurve, 0));
                }
            }
            catch { }
            return newDatumPlane;
        }

        public static CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall, HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection)
        {
            try
            {
                // Only core layers with the Structure function are matched. Any other current
                // layer returns null at once.
                if (!currentWallsLayer.IsInCoreBoundary || currentWallsLayer.Layer.Function != MaterialFunctionAssignment.Structure) return null;
                var wall0ToConnectionVector = currentWallVectorToConnection;
                var wall1ToConnectionVector = connectedWallVectorToConnection;
                // Here each wall's normal is tested against the other wall's vector, and each flag
                // reverses its own wall's list. LayersByPriorityJoiner pairs them differently.
                var wall0IsFlipped = currentWall.GetHostObjectNormal().IsVectorPointingToSide(wall1ToConnectionVector);
                var wall1IsFlipped = connectingWall.GetHostObjectNormal().IsVectorPointingToSide(wall0ToConnectionVector);
                var wall1Layers = connectingWall.GetAllLayers();
                var wall0Layers = currentWall.GetAllLayers();

                if (wall1IsFlipped) wall1Layers.Reverse();
                if (wall0IsFlipped) wall0Layers.Reverse();


                // index counts core Structure layers from 0 up to and including the current one.
                // Example: with layers A, B and C and current layer B, it ends at 1. If EqualsTo
                // never matches, it ends at the count minus one, or at -1 when the wall has none.
                var index = -1;
                for (int i = 0; i < wall0Layers.Count; i++)
                {
                    var layer = wall0Layers[i];
                    if (layer.IsInCoreBoundary && layer.Layer.Function == MaterialFunctionAssignment.Structure)
                    {
                        index++;
                        if (layer.EqualsTo(currentWallsLayer)) break;
                    }
                }

                var connectedWallLayer = FindCoreStructuralLayerInConnectedWall(wall1Layers, index);
                if (connectedWallLayer != null) return connectedWallLayer;
            }
            catch
            {

            }
            return null;
        }
        private static CompoundStructureLayerInfo FindCoreStructuralLayerInConnectedWall(List<CompoundStructureLayerInfo> connectedWallLayers, int currentWallStructuralCoreLayerCounter)
        {
            try
            {
                // Keys run 0, 1, 2 and so on in list order over the connected wall's core
                // Structure layers.
                int index = -1;               
                Dictionary<int, CompoundStructureLayerInfo> connectedWallCoreStructuralLayers = new Dictionary<int, CompoundStructureLayerInfo>();
                foreach(var layer in connectedWallLayers) 
                {
                    if (layer.IsInCoreBoundary && layer.Layer.Function == MaterialFunctionAssignment.Structure)
                    {
                        connectedWallCoreStructuralLayers.Add(++index, layer);
                    }
                }

                // Example: counter 1 with keys 0 and 1 returns key 1. With only key 0, the
                // fallback returns key 0, the highest. With no keys, the result is null.
                if(connectedWallCoreStructuralLayers.ContainsKey(currentWallStructuralCoreLayerCounter))
                {
                    return connectedWallCoreStructuralLayers[currentWallStructuralCoreLayerCounter];
                }
                else if(connectedWallCoreStructuralLayers.Values.Any()) //if there are structures in another part of the wall
                {
                    return connectedWallCoreStructuralLayers[connectedWallCoreStructuralLayers.Keys.Max()];
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Holds a current-wall layer and a connected-wall layer as one pair.
        /// </summary>
        private class ConnectedCoreStructuralLayersPair
        {
            public CompoundStructureLayerInfo CurrentLayer;
            public CompoundStructureLayerInfo ConnectedLayer;
            public ConnectedCoreStructuralLayersPair(CompoundStructureLayerInfo currentLayer, CompoundStructureLayerInfo connectedLayer)
            {
                CurrentLayer = currentLayer;
                ConnectedLayer = connectedLayer;
            }
        }
    }

}
