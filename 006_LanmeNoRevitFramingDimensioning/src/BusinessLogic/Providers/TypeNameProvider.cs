/*
 * Returns an element's type name, from either a measured-element wrapper or a plain element, by
 * resolving the element's type id in the element's own document. Writing is refused.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class TypeNameProvider : IValueAsObjectProvider<ElementWithFaceMeasure>, IValueProvider<ElementWithFaceMeasure, object>, IValueGeterAndSetter<Element, Parameter, object>, IValueProvider<Element, object>, IValueSetter<Element, object>
    {
        public object Provide(ElementWithFaceMeasure item)
        {
            Element element = item.Element.Instance.Document.GetElement(item.Element.Instance.GetTypeId());
            // If the type id resolves to no element, the result is an empty string.
            return element != null ? element.Name : string.Empty;
        }

        public object Provide(Element element)
        {
            // For a null element the null-conditional chain gives null, so the result is an empty
            // string and no exception is thrown.
            Element typeElement = element?.Document.GetElement(element.GetTypeId());
            return typeElement != null ? typeElement.Name : string.Empty;
        }

        public bool SetValue(Element item, object value)
        {
            // Always returns false and never changes the element.
            return false;
        }

        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }
    }
}
