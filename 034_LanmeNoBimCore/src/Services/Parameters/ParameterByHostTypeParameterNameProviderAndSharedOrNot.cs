/*
 * Finds a parameter by name on the type element of the given element's host, taking the first one
 * whose IsShared value equals the stored flag. The host lookup, the type lookup and the parameter
 * search all run inside one try block. So a missing host, a missing type, no match or any
 * exception all give null.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;

using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByHostTypeParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter> {
    private string _parameterName;
    private bool _isShared;

    public ParameterByHostTypeParameterNameProviderAndSharedOrNot(string parameterName, bool isShared) {
        _parameterName = parameterName;
        _isShared = isShared;
    }

    public Parameter Provide(Element item) {
        try {
            ElementInfoCS st = ElementInfoCS.GetHostData(item);
            if (st?.HostElement != null) {
                Element? host = ElementInfoUtils.GetObjectTypeAsElement(st.HostElement, null);
                if (host != null) {
                    return host?.GetParameters(_parameterName)
                        ?.FirstOrDefault(x => x.IsShared == _isShared);
                }
            }
        } catch {
        }

        return null;
    }
}
