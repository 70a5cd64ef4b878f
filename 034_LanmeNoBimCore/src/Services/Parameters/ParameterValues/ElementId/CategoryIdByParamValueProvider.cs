/*
 * Reads a category id parameter as the category it names, looked up in the element's document. The
 * category of an element can't be changed, so writing always fails.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters.ParameterValues.ElementId
{
    public class CategoryIdByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public CategoryIdByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        public object Provide(Element item)
        {
            Parameter p = ParameterProvider?.Provide(item);
            return p == null ? null : Category.GetCategory(item.Document, p.AsElementId());
        }

        public bool SetValue(Element item, object value) => false;
    }
}
