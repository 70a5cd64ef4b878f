/*
 * Reads an element id parameter as the element it names, looked up in the element's document; writes
 * an element, an ElementId or an id number. Null when the element lacks the parameter or the id names
 * no element.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters.ParameterValues.ElementId
{
    public class ElementIdAsElementByParamValueProvider : ElementIdByParamValueProvider
    {
        public ElementIdAsElementByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider) : base(parameterProvider)
        {
        }

        public override object Provide(Element item)
        {
            Parameter p = ParameterProvider?.Provide(item);
            return p == null ? null : item.Document?.GetElement(p.AsElementId());
        }
    }
}
