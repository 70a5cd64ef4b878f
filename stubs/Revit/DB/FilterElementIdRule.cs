// Stands in for Revit's Autodesk.Revit.DB.FilterElementIdRule: passes elements whose element-id parameter meets the evaluator.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Null arguments are kept as given here, whereas Revit throws ArgumentNullException for them.
    /// </summary>
    public class FilterElementIdRule : FilterRule
    {
        private readonly ParameterValueProvider _provider;
        private readonly FilterNumericRuleEvaluator _evaluator;

        public FilterElementIdRule(ParameterValueProvider valueProvider, FilterNumericRuleEvaluator evaluator, ElementId ruleValue)
        {
            _provider = valueProvider;
            _evaluator = evaluator;
            RuleValue = ruleValue;
        }

        public ElementId RuleValue { get; }

        public override bool ElementPasses(Element element)
        {
            Parameter parameter = _provider.Find(element);
            return parameter != null && parameter.StorageType == StorageType.ElementId && _evaluator.Evaluate(parameter.AsElementId().Value, RuleValue.Value);
        }
    }
}
