/*
 * Reads and writes an integer parameter (yes/no and enumeration values included) as an int. Null
 * when the element lacks the parameter.
 */
using System;
using System.Globalization;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters.ParameterValues.Integer
{
    public class IntegerByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public IntegerByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        public object Provide(Element item) => ParameterProvider?.Provide(item)?.AsInteger();

        /// <summary>Takes a number, a number's text or a bool; false when it is none of them or the parameter can't be set.</summary>
        public bool SetValue(Element item, object value)
        {
            Parameter p = ParameterProvider?.Provide(item);
            if (p == null || p.IsReadOnly) { return false; }
            try
            {
                return p.Set(Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
