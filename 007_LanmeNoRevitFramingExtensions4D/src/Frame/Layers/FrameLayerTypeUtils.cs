/*
 * Groups of layer roles: the main frame (frame, wood log), the secondary frames built on it
 * (nailers, sidings, battens, secondary frame), which together are the layers that get members,
 * and the sheathing and paneling layers, which get parts.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Frame.Layers
{
    public static class FrameLayerTypeUtils
    {
        public static bool IsSheathing(this FrameLayerType layerType)
        {
            return layerType == FrameLayerType.Sheeting || layerType == FrameLayerType.Sheeting2;
        }

        public static bool IsPaneling(this FrameLayerType layerType)
        {
            return layerType == FrameLayerType.Paneling;
        }

        public static bool IsSheathingOrPaneling(this FrameLayerType layerType)
        {
            return layerType.IsSheathing() || layerType.IsPaneling();
        }

        /// <summary>A horizontal or vertical siding layer.</summary>
        public static bool IsSiding(this FrameLayerType layerType)
        {
            return layerType == FrameLayerType.Siding || layerType == FrameLayerType.VerticalSiding;
        }

        public static bool IsSecondaryFrame(this FrameLayerType layerType)
        {
            return layerType == FrameLayerType.SecondaryFrame || layerType == FrameLayerType.Nailer ||
                layerType == FrameLayerType.Siding || layerType == FrameLayerType.VerticalSiding ||
                layerType == FrameLayerType.Batting;
        }

        public static bool IsFraming(this FrameLayerType layerType)
        {
            return layerType == FrameLayerType.Frame || layerType == FrameLayerType.WoodLog || layerType.IsSecondaryFrame();
        }

        /// <summary>
        /// Every layer role that gets members, main frame first.
        /// </summary>
        public static FrameLayerType[] GetAllLayersToFrame()
        {
            return new[] { FrameLayerType.Frame, FrameLayerType.WoodLog, FrameLayerType.SecondaryFrame, FrameLayerType.Nailer,
                FrameLayerType.Siding, FrameLayerType.VerticalSiding, FrameLayerType.Batting };
        }
    }
}
