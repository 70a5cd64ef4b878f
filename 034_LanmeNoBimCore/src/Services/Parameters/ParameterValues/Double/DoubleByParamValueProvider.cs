/*
 * Reads and writes a number parameter as a double, in Revit's internal units or, when asked, in
 * the unit the parameter is shown in. Null when the element lacks the parameter.
 */
using System;
using System.Globalization;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters.ParameterValues.Double
{
    public class DoubleByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        private readonly bool _inDisplayUnits;

        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public DoubleByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider, bool inDisplayUnits)
        {
            ParameterProvider = parameterProvider;
            _inDisplayUnits = inDisplayUnits;
        }

        public object Provide(Element item)
        {
            Parameter p = ParameterProvider?.Provide(item);
            if (p == null) { return null; }
            double value = p.AsDouble();
            return _inDisplayUnits ? UnitUtils.ConvertFromInternalUnits(value, p.GetUnitTypeId()) : value;
        }

        /// <summary>Takes a number or a number's text (invariant culture); false when it is neither or the parameter can't be set.</summary>
        public bool SetValue(Element item, object value)
        {
            Parameter p = ParameterProvider?.Provide(item);
            if (p == null || p.IsReadOnly) { return false; }
            try
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return p.Set(_inDisplayUnits ? UnitUtils.ConvertToInternalUnits(d, p.GetUnitTypeId()) : d);
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
