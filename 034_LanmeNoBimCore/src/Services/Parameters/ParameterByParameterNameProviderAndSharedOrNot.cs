/*
 * Provides the element's own parameter of the given name that is shared, or not shared, as asked.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter>
{
    private readonly string _parameterName;
    private readonly bool _isShared;

    public ParameterByParameterNameProviderAndSharedOrNot(string parameterName, bool isShared)
    {
        _parameterName = parameterName;
        _isShared = isShared;
    }

    public Parameter Provide(Element item) => ParameterUtilsAc.GetParameterProjectOrShared(item, _parameterName, _isShared);
}
