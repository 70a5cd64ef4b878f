/*
 * Maps each HostNamingLayerType value to the caption users see for it. Each handled value passes
 * its own resource key and English text to FramingLocalizationUtils.GetString and returns the
 * result. Any value with no case here skips localization.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public static class HostLayerTypeUtils
    {
        /// <summary>
        /// The argument is a layer type, even though it is named offsetType; this is an extension
        /// method, so it can be called as layerType.GetCaption().
        /// </summary>
        public static string GetCaption(this HostNamingLayerType offsetType)
        {
            switch (offsetType)
            {
                case HostNamingLayerType.MainFrame:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeMainFrame", "Main Frame");
                case HostNamingLayerType.SecondaryFrame:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeSecondaryFrame", "Secondary Frame");
                case HostNamingLayerType.VerticalNailer:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeVerticalNailer", "Vertical Nailer");
                case HostNamingLayerType.HorizontalNailer:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeHorizontalNailer", "Horizontal Nailer");
                case HostNamingLayerType.Siding:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeSiding", "Siding");
                case HostNamingLayerType.VerticalSiding:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeVerticalSiding", "Vertical Siding");
                case HostNamingLayerType.HorizontalSiding:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeHorizontalSiding", "Horizontal Siding");
                case HostNamingLayerType.Sheeting:
                    // The enum value and the key say Sheeting, but the English text passed with
                    // them reads Sheathing.
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeSheeting", "Sheathing");
                case HostNamingLayerType.Membrane:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeMembrane", "Membrane");
				case HostNamingLayerType.NailersMarking:
					return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeNailersMarking", "Nailer Marking Layer");
				case HostNamingLayerType.Panel:
					return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypePanel", "Panel");
            }

            // Any enum value missing from the switch, including an undefined cast integer, falls
            // through to this fixed string, which is never localized.
            return "--No Translation--";
        }

    }
}
