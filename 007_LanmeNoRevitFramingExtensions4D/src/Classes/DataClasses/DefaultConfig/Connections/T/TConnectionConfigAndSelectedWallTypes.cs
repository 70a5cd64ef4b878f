/*
 * One T connection configuration and the wall types it applies to. The entry flagged IsDefault
 * serves every wall type that no other entry names.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.FrameHost.HostObjAttributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    public class TConnectionConfigAndSelectedWallTypes
    {
        public RotatableConnectionBase TConfiguration { get; set; }

        public bool IsDefault { get; set; }

        public List<HostObjAttributesInfoBase> SelectedWallTypes { get; set; } = new List<HostObjAttributesInfoBase>();

        public bool Contains(WallType wallType) =>
            wallType != null && SelectedWallTypes != null &&
            SelectedWallTypes.Any(x => x.IsEqual(wallType.UniqueId, wallType.FamilyName, wallType.Name));
    }
}
