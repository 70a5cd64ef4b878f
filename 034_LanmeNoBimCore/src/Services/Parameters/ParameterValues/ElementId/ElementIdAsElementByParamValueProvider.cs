/*
 * Reads an element id parameter as the element it names, looked up in the element's document; writes
 * an element, an ElementId or an id number. Null when the element lacks the parameter or the id names
 * no element.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters.ParameterValues.ElementId
{
    public class ElementIdAsElementByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public ElementIdAsElementByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        public object Provide(Element item)
        {
            Parameter p = ParameterProvider?.Provide(item);
            return p == null ? null : item.Document?.GetElement(p.AsElementId());
        }

        public bool SetValue(Element item, object value)
        {
            Parameter p = ParameterProvider?.Provide(item);
            Autodesk.Revit.DB.ElementId id = ElementIdByParamValueProvider.ToElementId(value);
            return p != null && !p.IsReadOnly && id != null && p.Set(id);
        }
    }
}
