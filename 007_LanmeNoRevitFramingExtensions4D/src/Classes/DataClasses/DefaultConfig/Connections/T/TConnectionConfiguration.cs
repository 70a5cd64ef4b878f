/*
 * Chooses the T-connection configuration for a connecting wall. It first takes the entry whose
 * selected types include the wall's type, then the entry flagged IsDefault, then the first entry,
 * and returns null otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    public class TConnectionConfiguration
    {
        public List<TConnectionConfigAndSelectedWallTypes> ConfigsByWallType { get; set; } =
            new List<TConnectionConfigAndSelectedWallTypes>();

        /// <summary>
        /// Returns a new list, so adding or removing items does not change ConfigsByWallType; order
        /// follows the entries, and null configurations are kept.
        /// </summary>
        public List<RotatableConnectionBase> GetAllTConfigurationConfigs()
        {
            return new List<RotatableConnectionBase>(ConfigsByWallType.Select(x => x.TConfiguration));
        }

        public RotatableConnectionBase PickTConfig(Wall connectingWall)
        {
            if (connectingWall?.WallType != null)
            {
                var configForSelectedWall =
                    ConfigsByWallType?.FirstOrDefault(x => x.Contains(connectingWall.WallType));

                // A matching entry without a TConfiguration falls through to the default search
                // instead of returning null.
                if (configForSelectedWall?.TConfiguration != null)
                    return configForSelectedWall.TConfiguration;
            }

            var defaultConfig = ConfigsByWallType?.FirstOrDefault(x => x.IsDefault);

            // If several entries are flagged IsDefault, the first one wins; an empty list yields
            // null.
            if (defaultConfig == null)
                defaultConfig = ConfigsByWallType?.FirstOrDefault();

            return defaultConfig?.TConfiguration;
        }
    }
}
