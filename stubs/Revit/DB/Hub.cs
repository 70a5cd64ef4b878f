// Stands in for Revit's Autodesk.Revit.DB.Hub: a node joining analytical elements by its connectors.
namespace Autodesk.Revit.DB
{
    public class Hub : Element
    {
        public ConnectorManager ConnectorManager { get; set; }

        public ConnectorManager GetHubConnectorManager() => ConnectorManager;

        /// <summary>Stand-in only: where the hub stands.</summary>
        public XYZ Origin { get; set; }

        public XYZ GetOrigin() => Origin;
    }
}
