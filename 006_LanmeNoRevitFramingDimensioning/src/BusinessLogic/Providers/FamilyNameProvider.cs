/*
 * Returns, as an object, the family name of an element's type, for a measure's host instance or
 * for a plain element. A type that is not a family symbol gives an empty string.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class FamilyNameProvider : IValueAsObjectProvider<ElementWithFaceMeasure>, 
        IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }
        public object Provide(ElementWithFaceMeasure item)
        {
            return (item.Element.Instance.Document.GetElement(item.Element.Instance.GetTypeId()) as FamilySymbol)?.FamilyName ?? string.Empty;
        }
        public object Provide(Element element)
        {
            // A null element also gives an empty string, because the chain stops at the first
            // null-conditional.
            return (element?.Document.GetElement(element.GetTypeId()) as FamilySymbol)?.FamilyName ?? string.Empty;
        }
        public bool SetValue(Element item, object value)
        {
            // Writing is not supported: every call reports failure and changes nothing.
            return false;
        }
    }
}
