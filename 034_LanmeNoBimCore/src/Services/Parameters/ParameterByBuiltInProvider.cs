/*
 * Provides the element's own built-in parameter; null when the element lacks it.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByBuiltInProvider : IValueProvider<Element, Parameter>
{
    private BuiltInParameter _parameter;

    public ParameterByBuiltInProvider(BuiltInParameter parameter)
    {
        _parameter = parameter;
    }

    public Parameter Provide(Element item) => ParameterUtilsAc.GetParameter(item, _parameter);
}
