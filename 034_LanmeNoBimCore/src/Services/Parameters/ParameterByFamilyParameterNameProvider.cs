/*
 * Provides the parameter of the given name of the element's family that is shared, or not shared,
 * as asked.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByFamilyParameterNameProvider : IValueProvider<Element, Parameter>
{
    private readonly string _parameterName;
    private readonly bool _isShared;

    public ParameterByFamilyParameterNameProvider(string parameterName, bool isShared)
    {
        _parameterName = parameterName;
        _isShared = isShared;
    }

    public Parameter Provide(Element item) =>
        ParameterUtilsAc.GetParameterProjectOrShared(ParameterByFamilyBuiltInProvider.GetFamily(item), _parameterName, _isShared);
}
