using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities.Extensions;


namespace LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementEqualityComparerParameterValueProvider : CachedByValueEqualityComparer<Element, object>
    {
        private readonly IValueGeterAndSetter<Element, Parameter, object> _valueProvider;

        public ElementEqualityComparerParameterValueProvider(IValueGeterAndSetter<Element, Parameter, object> valueProvider)
        {
            _valueProvider = valueProvider;
        }

        protected override object GetId(Element item)
        {
            return item.Id.IntOrLong();
        }

        protected override object GetValue(Element element)
        {
            return _valueProvider?.Provide(element);
        }
    }
}
