/*
 * One L or V connection configuration and the wall types it applies to (the selected types and the
 * IsDefault flag of ConnectionConfigAndSelectedWallTypesBase). The entry flagged IsDefault serves
 * every wall type that no other entry names.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    public class ConnectionConfigAndSelectedWallTypes : ConnectionConfigAndSelectedWallTypesBase
    {
        public RotatableConnectionBase Configuration { get; set; }
    }
}
