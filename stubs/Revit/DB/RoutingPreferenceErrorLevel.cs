// Stands in for Revit's Autodesk.Revit.DB.RoutingPreferenceErrorLevel: how strictly a routing-preference lookup reports.
namespace Autodesk.Revit.DB
{
    public enum RoutingPreferenceErrorLevel
    {
        None = -1
    }
}
