/*
 * Searches the instance first and then its type, but both searches keep only parameters whose
 * IsShared value equals the stored flag. So a same-named parameter on the instance with the other
 * sharing state does not block the search of the type.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;

using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterInstanceOrTypeByParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter> {
    private string _parameterName;
    private bool _isShared;

    public ParameterInstanceOrTypeByParameterNameProviderAndSharedOrNot(string parameterName, bool isShared) {
        _parameterName = parameterName;
        _isShared = isShared;
    }

    public Parameter Provide(Element item) {
        try {
            Parameter? parameter = item?.GetParameters(_parameterName)
                ?.FirstOrDefault(x => x.IsShared == _isShared);

            parameter ??= ElementInfoUtils.GetElementType(item)
                ?.GetParameters(_parameterName)
                ?.FirstOrDefault(x => x.IsShared == _isShared);

            return parameter;
        } catch {
        }

        return null;
    }
}
