/*
 * Provides a built-in parameter of the element's family (the family of an instance or of a type).
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParameterByFamilyBuiltInProvider : IValueProvider<Element, Parameter>
{
    private readonly BuiltInParameter _parameter;

    public ParameterByFamilyBuiltInProvider(BuiltInParameter parameter)
    {
        _parameter = parameter;
    }

    public Parameter Provide(Element item) => ParameterUtilsAc.GetParameter(GetFamily(item), _parameter);

    /// <summary>The family of a family instance or of a family type; null for any other element.</summary>
    internal static Family GetFamily(Element item) => item switch
    {
        FamilyInstance fi => fi.Symbol?.Family,
        FamilySymbol fs => fs.Family,
        _ => null,
    };
}
