// Stands in for Revit's Autodesk.Revit.DB.FilterIntegerRule: passes elements whose integer parameter meets the evaluator.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Null arguments are kept as given here, whereas Revit throws ArgumentNullException for them.
    /// </summary>
    public class FilterIntegerRule : FilterRule
    {
        private readonly ParameterValueProvider _provider;
        private readonly FilterNumericRuleEvaluator _evaluator;

        public FilterIntegerRule(ParameterValueProvider valueProvider, FilterNumericRuleEvaluator evaluator, int ruleValue)
        {
            _provider = valueProvider;
            _evaluator = evaluator;
            RuleValue = ruleValue;
        }

        public int RuleValue { get; }

        public override bool ElementPasses(Element element)
        {
            Parameter parameter = _provider.Find(element);
            return parameter != null && parameter.StorageType == StorageType.Integer && _evaluator.Evaluate(parameter.AsInteger(), RuleValue);
        }
    }
}
