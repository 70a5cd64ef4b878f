/*
 * Reads one built-in parameter, fixed at construction, from the host instance of an element
 * measure and returns it as text.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class BuiltInParamValueProvider : IValueAsObjectProvider<ElementWithFaceMeasure>
    {
        BuiltInParameter _parameter;
        public BuiltInParamValueProvider(BuiltInParameter parameter)
        {
            _parameter = parameter;
        }
        public object Provide(ElementWithFaceMeasure item)
        {
            var param = item.Element.Instance.GetParameter(_parameter);
            if (param == null)
            {
                // A missing parameter gives an empty string. A parameter that does not store text
                // can still give null from AsString.
                return string.Empty;
            }
            return param.AsString();
        }
    }
}
