/*
 * The configurations of one side of L corners (inner or outer), each with the wall types it
 * applies to; the connecting wall's type picks one (ConnectionConfigurationByHostTypes).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L
{
    public class LConnectionConfiguration : ConnectionConfigurationByHostTypes
    {
    }
}
