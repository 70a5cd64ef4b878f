/*
 * Groups the wall types selected for a connection configuration with an IsDefault flag; Contains
 * matches a Revit wall type by its unique id, family name and type name.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    public class ConnectionConfigAndSelectedWallTypesBase
    {
        public bool IsDefault;

        public WallTypeSelectedItems SelectedTypes = new WallTypeSelectedItems();

        public bool Contains(HostObjAttributes wallType)
        {
            return SelectedTypes.Contains(wallType.UniqueId, wallType.FamilyName, wallType.Name);
        }
    }
}
