/*
 * Provides no parameter: the element is never asked.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters;

public class EmptyParameterProvider : IValueProvider<Element, Parameter>
{
    public Parameter Provide(Element item) => null;
}
