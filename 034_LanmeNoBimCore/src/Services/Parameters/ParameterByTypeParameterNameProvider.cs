/*
 * Looks up a parameter by name on the element's type through ParameterUtilsAc.GetParameter. It
 * ignores whether the parameter is shared and does not catch exceptions.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;

using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByTypeParameterNameProvider : IValueProvider<Element, Parameter> {
    private string _parameterName;

    public ParameterByTypeParameterNameProvider(string parameterName) {
        _parameterName = parameterName;
    }

    public Parameter Provide(Element item) {
        return ParameterUtilsAc.GetParameter(ElementInfoUtils.GetElementType(item), _parameterName);
    }
}
