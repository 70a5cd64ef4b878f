/*
 * The part of ArrayNoggings that reads the frame (TotalFrame): whether an offset on the layer's top
 * or bottom face must be recalculated for this frame.
 */
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public partial class ArrayNoggings
    {
        /// <summary>
        /// Only a sloped frame with a layer of some width moves a point measured on the layer's top or
        /// bottom face against its centre; an offset on the centre never needs recalculation.
        /// </summary>
        public bool IsOffsetTypeRecalculationNeeded(TotalFrame frame, double layerWidth)
        {
            double slope = frame?.CommonWallFrameInfo?.FrameHostSlope ?? 0;
            return !slope.IsZero() && layerWidth > 0 && OffsetMeasurementLevel != ArrayNoggingOffsetType.OnLayerCenter;
        }
    }
}
