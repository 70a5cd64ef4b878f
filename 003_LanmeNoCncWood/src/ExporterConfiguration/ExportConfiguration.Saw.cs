/*
 * Fits a configuration to the machine the add-in exports for (Core.SawType) before it is used or
 * shown: a setting the machine doesn't offer is switched off. Callers pass an export, advanced or
 * marking configuration, or a list of them, and go on with what is returned.
 */
using LanmeNo.CncWood.Utils;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ExportConfiguration
    {
        public static T ManageConfigBySaw<T>(T config)
        {
            // Only the origin by the elements' bottom points depends on the machine among the settings these configurations hold.
            if (config is ExportConfiguration exportConfig && !Core.SawType.OriginByElementsBottomPointsAvailable())
                exportConfig.IsOriginPointByPointsOnBottomPlane = false;
            return config;
        }
    }
}
