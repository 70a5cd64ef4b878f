/*
 * Chooses how to describe the layer of a connecting wall that a given layer of the current wall
 * meets. Unless the old method is requested, it asks either the priority-table joiner or the
 * core-structure joiner for that layer. If one is found, it is paired with a datum plane built on
 * the connecting wall. Every other case falls through to the profile-based
 * ConnectingLayerInfoOldMethod.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins;
using Autodesk.Revit.DB;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.WallCoreLayerJoiner;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public class IConnectingLayerInfoFactory
    {
        /// <summary>
        /// Static and mutable, so changing it switches the detection path for every later Create
        /// call in the process.
        /// </summary>
        public static bool UseNewLayerByPriorityDetection = true;

        public static IConnectingLayerInfo Create(Wall connectingWall, Wall currentWall, CompoundStructureLayerInfo currentWallNeededLayer, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection, bool useOldMethod = false, bool currentWallIsLNotButt = false)
        {
            if (!useOldMethod)
            {
                CompoundStructureLayerInfo connectedLayer = null;

                if (UseNewLayerByPriorityDetection)
                {
                    // Only this path receives currentWallIsLNotButt.
                    connectedLayer = LayerByPriorityJoinerTableImplementation.GetConnectedLayer(currentWallNeededLayer, currentWall, connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection, currentWallIsLNotButt);
                }
                else
                {
                    connectedLayer = WallCoreLayerJoiner.GetConnectedLayer(currentWallNeededLayer, currentWall, connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection);
                }
                if (connectedLayer != null)
                {
                    // The datum plane is built from the connected layer's own centre curve and a
                    // framing host for the connecting wall.
                    return new ConnectingLayerInfo(connectedLayer, WallCoreLayerJoiner.GetDatumPlane(connectedLayer.CenterCurve, new Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost(connectingWall)));
                }
            }

            return new ConnectingLayerInfoOldMethod(connectingWall, currentWallNeededLayer);
        }
    }
}
