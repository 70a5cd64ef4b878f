/*
 * On the given element's host, finds the first parameter with the stored name whose IsShared value
 * equals the stored flag. Returns null when there is no host or no match, or when any step throws.
 * Two parameters with the same name are told apart only by this flag.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;

using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByHostParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter> {
    private string _parameterName;
    private bool _isShared;

    public ParameterByHostParameterNameProviderAndSharedOrNot(string parameterName, bool isShared) {
        _parameterName = parameterName;
        _isShared = isShared;
    }

    public Parameter Provide(Element item) {
        try {
            ElementInfoCS st = ElementInfoCS.GetHostData(item);
            if (st?.HostElement != null) {
                return st?.HostElement?.GetParameters(_parameterName)
                    ?.FirstOrDefault(x => x.IsShared == _isShared);
            }
        } catch {
        }

        return null;
    }
}
