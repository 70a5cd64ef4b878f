/*
 * Reads a text parameter from a measured element, looking it up by the definition name of the
 * parameter passed at construction, so any element carrying a parameter of that name works.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class ParamValueProvider : IValueAsObjectProvider<ElementWithFaceMeasure>, IValueProvider<ElementWithFaceMeasure, object>
    {
        private Parameter _parameter;

        public ParamValueProvider(Parameter parameter)
        {
            this._parameter = parameter;
        }

        public object Provide(ElementWithFaceMeasure item)
        {
            Parameter parameter = item.Element.Instance.LookupParameter(this._parameter.Definition.Name);
            // A parameter missing on this element yields an empty string instead of null.
            return parameter != null ? parameter.AsString() : string.Empty;
        }
    }
}
