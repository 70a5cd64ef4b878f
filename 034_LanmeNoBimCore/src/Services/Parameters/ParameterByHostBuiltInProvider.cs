/*
 * Finds a built-in parameter on the host of the given element, where the host comes from
 * ElementInfoCS.GetHostData. Any failure while finding the host is swallowed, which leaves host
 * null, and that null is still passed to ParameterUtilsAc.GetParameter.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;

using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByHostBuiltInProvider : IValueProvider<Element, Parameter> {
    private BuiltInParameter _parameter;

    public ParameterByHostBuiltInProvider(BuiltInParameter parameter) {
        _parameter = parameter;
    }

    public Parameter Provide(Element item) {
        Element host = null;
        try {
            ElementInfoCS st = ElementInfoCS.GetHostData(item);
            if (st?.HostElement != null) {
                host = st?.HostElement;
            }
        } catch {
        }

        return ParameterUtilsAc.GetParameter(host, _parameter);
    }
}
