/*
 * What smart walls decompose a wall into: the single-layer wall types they may use. A layer's link
 * is valid for smart walls only when it names one of them of the layer's thickness. The list is
 * null until one is set, and then the layer check is skipped.
 */
using System.Collections.Generic;

namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    public static class WallTypeToDecomoseWallsConfig
    {
        public static List<SingleLayerWallInfo> AllSmartWallsSingleLayerWalls { get; set; }
    }
}
