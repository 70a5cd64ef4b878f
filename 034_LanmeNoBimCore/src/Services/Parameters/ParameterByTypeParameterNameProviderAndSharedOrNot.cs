/*
 * Finds a parameter by name on the element's type, taking the first one whose IsShared value
 * equals the stored flag. The type is fetched outside the try block, so errors there reach the
 * caller, while errors during the search give null.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;

using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByTypeParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter> {
    private string _parameterName;
    private bool _isShared;
    private bool _searchByNameIfNone;

    public ParameterByTypeParameterNameProviderAndSharedOrNot(string parameterName, bool isShared) {
        _parameterName = parameterName;
        _isShared = isShared;
    }

    /// <summary>
    /// Opt-in fallback that can be chained after construction. When the type has no match, the
    /// element itself is searched by name, and the shared flag is ignored for that search.
    /// </summary>
    public ParameterByTypeParameterNameProviderAndSharedOrNot SearchByNameIfNone() {
        _searchByNameIfNone = true;
        return this;
    }

    public Parameter Provide(Element item) {
        Element type = ElementInfoUtils.GetElementType(item);
        try {
            Parameter? parameter = type?.GetParameters(_parameterName)
                ?.FirstOrDefault(x => x.IsShared == _isShared);

            if (parameter == null && _searchByNameIfNone) {
                parameter = item?.GetParameters(_parameterName)?.FirstOrDefault();
            }

            return parameter;
        } catch {
        }

        return null;
    }
}
