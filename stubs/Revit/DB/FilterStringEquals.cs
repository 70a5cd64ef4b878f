// Stands in for Revit's Autodesk.Revit.DB.FilterStringEquals.
namespace Autodesk.Revit.DB
{
    public class FilterStringEquals : FilterStringRuleEvaluator
    {
        public override bool Evaluate(string value, string ruleValue) => string.Equals(value, ruleValue, System.StringComparison.OrdinalIgnoreCase);
    }
}
