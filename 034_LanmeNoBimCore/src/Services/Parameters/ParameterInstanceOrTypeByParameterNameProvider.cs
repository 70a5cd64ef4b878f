/*
 * Searches the element itself for the first parameter with the stored name and, only when none is
 * found, searches the element's type. Sharing is not considered. A null element, no match on
 * either, or any exception gives null.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;

using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterInstanceOrTypeByParameterNameProvider : IValueProvider<Element, Parameter> {
    private readonly string _parameterName;

    public ParameterInstanceOrTypeByParameterNameProvider(string parameterName) {
        _parameterName = parameterName;
    }

    public Parameter Provide(Element item) {
        try {
            Parameter? parameter = item?.GetParameters(_parameterName)?.FirstOrDefault();
            parameter ??= ElementInfoUtils.GetElementType(item)
                ?.GetParameters(_parameterName)
                ?.FirstOrDefault();
            return parameter;
        } catch {
        }

        return null;
    }
}
