/*
 * Reads and writes a parameter as text: a text parameter's own string, any other parameter's value
 * string. Null when the element lacks the parameter.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters.ParameterValues.String
{
    public class StringByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public StringByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        public object Provide(Element item)
        {
            Parameter p = ParameterProvider?.Provide(item);
            if (p == null) { return null; }
            return p.StorageType == StorageType.String ? p.AsString() : p.AsValueString();
        }

        /// <summary>False when the element lacks the parameter, it is read-only, or the text does not fit it.</summary>
        public bool SetValue(Element item, object value)
        {
            Parameter p = ParameterProvider?.Provide(item);
            if (p == null || p.IsReadOnly) { return false; }
            return p.StorageType == StorageType.String ? p.Set(value?.ToString()) : p.SetValueString(value?.ToString());
        }
    }
}
