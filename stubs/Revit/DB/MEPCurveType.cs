// Stands in for Revit's Autodesk.Revit.DB.MEPCurveType: a pipe or duct type with its routing preferences.
namespace Autodesk.Revit.DB
{
    public class MEPCurveType : ElementType
    {
        public RoutingPreferenceManager RoutingPreferenceManager { get; } = new RoutingPreferenceManager();
    }
}
