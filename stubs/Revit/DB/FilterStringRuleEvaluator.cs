// Stands in for Revit's Autodesk.Revit.DB.FilterStringRuleEvaluator: compares a parameter's text with the rule's.
namespace Autodesk.Revit.DB
{
    public abstract class FilterStringRuleEvaluator
    {
        public abstract bool Evaluate(string value, string ruleValue);
    }
}
