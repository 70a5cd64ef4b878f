/*
 * Translates between frame layer types and configuration types in both directions, and filters a
 * configuration collection down to the entries usable for a given layer. GetAllowed and the
 * layer-to-configuration MapTo use largely the same grouping, sending four sheeting-like layer
 * types to SecondaryFrame configurations. The reverse MapTo sends SecondaryFrame back only to the
 * SecondaryFrame layer. IsMainFrame builds on that reverse mapping, and all members are static and
 * keep no state.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public static class ConfigurationTypeToFrameLayerTypeMapper
    {
        /// <summary>
        /// Returns the configurations whose Ct matches the layer type, with the None entry always
        /// placed first; for example a Paneling layer yields None followed by every SecondaryFrame
        /// configuration. Layer types without a case here, including HorizontalNailer and INVALID,
        /// yield a list holding only None.
        /// </summary>
        public static List<FrameConfigurationBase> GetAllowed(IEnumerable<FrameConfigurationBase> configs, Frame.Layers.FrameLayerType ft)
        {
            var ret = new List<FrameConfigurationBase>();

            // Any exception while filtering, such as from a null configs, is swallowed and leaves
            // ret empty, so the caller still receives the single None entry.
            try
            {
                switch (ft)
                {
                    case Frame.Layers.FrameLayerType.Frame:
                        {
                            ret = configs.Where(x => x.Ct == ConfigurationType.Wood).ToList();
                        }
                        break;

                    case Frame.Layers.FrameLayerType.Nailer:
                        {
                            ret = configs.Where(x => x.Ct == ConfigurationType.WoodNailer).ToList();
                        }
                        break;

                    case Frame.Layers.FrameLayerType.Siding:
                        {
                            ret = configs.Where(x => x.Ct == ConfigurationType.Siding).ToList();
                        }
                        break;

                    case Frame.Layers.FrameLayerType.VerticalSiding:
                        {
                            ret = configs.Where(x => x.Ct == ConfigurationType.VerticalSiding).ToList();
                        }
                        break;

                    case Frame.Layers.FrameLayerType.WoodLog:
                        {
                            ret = configs.Where(x => x.Ct == ConfigurationType.WoodLog).ToList();
                        }
                        break;

                    case Frame.Layers.FrameLayerType.Batting:
                        {
                            ret = configs.Where(x => x.Ct == ConfigurationType.Batting).ToList();
                        }
                        break;

                    // These four layer types all draw from one shared pool of SecondaryFrame
                    // configurations.
                    case Frame.Layers.FrameLayerType.Sheeting:
                    case Frame.Layers.FrameLayerType.SecondaryFrame:
                    case Frame.Layers.FrameLayerType.Sheeting2:
                    case Frame.Layers.FrameLayerType.Paneling:
                        {
                            ret = configs.Where(x => x.Ct == ConfigurationType.SecondaryFrame).ToList();
                        }
                        break;

                    default:
                        break;
                }
            }
            catch { }

            // Inserted after filtering so index 0 is the None choice whatever the input or the
            // outcome of the try block.
            ret.Insert(0, FrameConfigurationBase.GetNone());

            return ret;
        }

        /// <summary>
        /// Extension mapping a layer type to the configuration type it draws from; unlisted layer
        /// types, such as INVALID, give NONE. Unlike GetAllowed, HorizontalNailer has its own
        /// mapping here.
        /// </summary>
        public static ConfigurationType MapTo(this Frame.Layers.FrameLayerType enu)
        {
            switch (enu)
            {
                case Frame.Layers.FrameLayerType.Frame:
                    return ConfigurationType.Wood;

                case Frame.Layers.FrameLayerType.Nailer:
                    return ConfigurationType.WoodNailer;

                case Frame.Layers.FrameLayerType.HorizontalNailer:
                    return ConfigurationType.HorizontalNailer;

                case Frame.Layers.FrameLayerType.Siding:
                    return ConfigurationType.Siding;

                case Frame.Layers.FrameLayerType.VerticalSiding:
                    return ConfigurationType.VerticalSiding;

                case Frame.Layers.FrameLayerType.WoodLog:
                    return ConfigurationType.WoodLog;

                case Frame.Layers.FrameLayerType.Batting:
                    return ConfigurationType.Batting;

                // Many-to-one, so mapping back loses the original: Sheeting becomes SecondaryFrame
                // here, and the reverse MapTo turns that into the SecondaryFrame layer, not
                // Sheeting.
                case Frame.Layers.FrameLayerType.Sheeting:
                case Frame.Layers.FrameLayerType.SecondaryFrame:
                case Frame.Layers.FrameLayerType.Sheeting2:
                case Frame.Layers.FrameLayerType.Paneling:
                    return ConfigurationType.SecondaryFrame;

                default:
                    return ConfigurationType.NONE;
            }
        }

        /// <summary>A main frame (frame or wood log), not one of the secondary frames built on it.</summary>
        public static bool IsMainFrame(this ConfigurationType enu)
        {
            // Because enu is a ConfigurationType, this resolves to the overload below: Wood maps
            // to Frame and WoodLog to WoodLog, giving true, while NONE maps to INVALID, giving
            // false.
            var layerType = MapTo(enu);
            return layerType == Frame.Layers.FrameLayerType.Frame || layerType == Frame.Layers.FrameLayerType.WoodLog;
        }

        /// <summary>
        /// Reverse direction, where each configuration type maps to exactly one layer type; NONE
        /// and any value without a case give INVALID.
        /// </summary>
        public static Frame.Layers.FrameLayerType MapTo(this ConfigurationType enu)
        {
            switch (enu)
            {
                case ConfigurationType.NONE:
                    return Frame.Layers.FrameLayerType.INVALID;

                case ConfigurationType.Wood:
                    return Frame.Layers.FrameLayerType.Frame;

                case ConfigurationType.WoodNailer:
                    return Frame.Layers.FrameLayerType.Nailer;

                case ConfigurationType.HorizontalNailer:
                    return Frame.Layers.FrameLayerType.HorizontalNailer;

                case ConfigurationType.Siding:
                    return Frame.Layers.FrameLayerType.Siding;

                case ConfigurationType.VerticalSiding:
                    return Frame.Layers.FrameLayerType.VerticalSiding;

                case ConfigurationType.WoodLog:
                    return Frame.Layers.FrameLayerType.WoodLog;

                case ConfigurationType.Batting:
                    return Frame.Layers.FrameLayerType.Batting;

                case ConfigurationType.SecondaryFrame:
                    return Frame.Layers.FrameLayerType.SecondaryFrame;

                default:
                    return Frame.Layers.FrameLayerType.INVALID;
            }
        }
    }
}
