/*
 * Provides the element's own parameter of the given name (the first one when several share it).
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByParameterNameProvider : IValueProvider<Element, Parameter>
{
    private readonly string _parameterName;

    public ParameterByParameterNameProvider(string parameterName)
    {
        _parameterName = parameterName;
    }

    public Parameter Provide(Element item) => ParameterUtilsAc.GetParameter(item, _parameterName);
}
