/*
 * Maps Revit wall types to rotatable connection configurations and picks the one that applies to a
 * connecting wall. PickConfig returns the first entry whose wall-type set contains the wall's
 * type. Failing that, it falls back to the entry flagged as default, then to the first entry in
 * the list, and returns null when there is no entry at all.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common
{
    public class ConnectionConfigurationByHostTypes
    {
        public ConnectionConfigurationByHostTypes() { }
        public List<ConnectionConfigAndSelectedWallTypes> ConfigsByWallType { get; set; } = new List<ConnectionConfigAndSelectedWallTypes>();

        public List<RotatableConnectionBase> GetAllConfigurations()
        {
			// Builds a new list, so callers can change it without changing ConfigsByWallType;
			// entries with a null Configuration still add a null item.
			return new List<RotatableConnectionBase>(ConfigsByWallType.Select(x => x.Configuration));
		}

		public RotatableConnectionBase PickConfig(Wall connectingWall)
		{
			if (connectingWall?.WallType != null)
			{

				// The first match wins, so a wall type listed in several entries resolves by list
				// order.
				var c = ConfigsByWallType?.FirstOrDefault(x => x.Contains(connectingWall.WallType));
				if (c?.Configuration != null)
				{
					return c.Configuration;
				}
			}

			// fallback
			// in case wall type is not recognized by any item in config by wall type list, then return default                     
			var def = ConfigsByWallType?.FirstOrDefault(x => x.IsDefault) ?? ConfigsByWallType?.FirstOrDefault();
			// Reached with a null or empty ConfigsByWallType, or when the wall has no type and
			// nothing matches.
			if (def == null)
				return null;
			return def.Configuration;
            

        }
    }
}
