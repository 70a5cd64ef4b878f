// Stands in for Revit's Autodesk.Revit.DB.ConnectorElement: a connector placed in a family document.
namespace Autodesk.Revit.DB
{
    public class ConnectorElement : Element
    {
        public ConnectorProfileType Shape { get; set; }
    }
}
