// Stands in for Revit's Autodesk.Revit.DB.FilterStringRule: passes elements whose parameter text meets the evaluator.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Null arguments are kept as given here, whereas Revit throws ArgumentNullException for them.
    /// </summary>
    public class FilterStringRule : FilterRule
    {
        private readonly ParameterValueProvider _provider;
        private readonly FilterStringRuleEvaluator _evaluator;

        public FilterStringRule(ParameterValueProvider valueProvider, FilterStringRuleEvaluator evaluator, string ruleString)
        {
            _provider = valueProvider;
            _evaluator = evaluator;
            RuleString = ruleString;
        }

        public string RuleString { get; }

        public override bool ElementPasses(Element element)
        {
            Parameter parameter = _provider.Find(element);
            return parameter != null && _evaluator.Evaluate(parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString(), RuleString);
        }
    }
}
