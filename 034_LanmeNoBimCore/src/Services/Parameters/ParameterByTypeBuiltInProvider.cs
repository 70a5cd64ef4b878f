/*
 * Finds a built-in parameter on the element's type, taken from ElementInfoUtils.GetElementType;
 * nothing here catches exceptions.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;

using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByTypeBuiltInProvider : IValueProvider<Element, Parameter> {
    private BuiltInParameter _parameter;

    public ParameterByTypeBuiltInProvider(BuiltInParameter parameter) {
        _parameter = parameter;
    }

    public Parameter Provide(Element item) {
        return ParameterUtilsAc.GetParameter(ElementInfoUtils.GetElementType(item), _parameter);
    }
}
