// Stands in for Revit's Autodesk.Revit.DB.FilterNumericRuleEvaluator: compares a parameter's number with the rule's.
namespace Autodesk.Revit.DB
{
    public abstract class FilterNumericRuleEvaluator
    {
        public abstract bool Evaluate(long value, long ruleValue);
    }
}
