// Stands in for Revit's Autodesk.Revit.DB.FilterNumericEquals.
namespace Autodesk.Revit.DB
{
    public class FilterNumericEquals : FilterNumericRuleEvaluator
    {
        public override bool Evaluate(long value, long ruleValue) => value == ruleValue;
    }
}
