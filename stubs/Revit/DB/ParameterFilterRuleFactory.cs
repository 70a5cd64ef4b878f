// Stands in for Revit's Autodesk.Revit.DB.ParameterFilterRuleFactory: makes parameter filter rules.
namespace Autodesk.Revit.DB
{
    public static class ParameterFilterRuleFactory
    {
        public static FilterRule CreateEqualsRule(ElementId parameter, int value) => new FilterIntegerRule(new ParameterValueProvider(parameter), new FilterNumericEquals(), value);

        public static FilterRule CreateEqualsRule(ElementId parameter, ElementId value) => new FilterElementIdRule(new ParameterValueProvider(parameter), new FilterNumericEquals(), value);

        public static FilterRule CreateEqualsRule(ElementId parameter, string value) => new FilterStringRule(new ParameterValueProvider(parameter), new FilterStringEquals(), value);
    }
}
