// Stands in for Revit's Autodesk.Revit.DB.RoutingPreferenceRuleGroupType: the groups of routing-preference rules.
namespace Autodesk.Revit.DB
{
    public enum RoutingPreferenceRuleGroupType
    {
        Transitions = 3,
        Segments = 6
    }
}
