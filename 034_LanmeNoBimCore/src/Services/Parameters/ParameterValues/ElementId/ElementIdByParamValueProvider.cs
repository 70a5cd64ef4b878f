/*
 * Reads and writes an element id parameter as its ElementId. Null when the element lacks the
 * parameter.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters.ParameterValues.ElementId
{
    public class ElementIdByParamValueProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public ElementIdByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        public virtual object Provide(Element item) => ParameterProvider?.Provide(item)?.AsElementId();

        /// <summary>Takes an element, an ElementId or an id number; false for anything else or when the parameter can't be set.</summary>
        public bool SetValue(Element item, object value)
        {
            Parameter p = ParameterProvider?.Provide(item);
            Autodesk.Revit.DB.ElementId id = ToElementId(value);
            return p != null && !p.IsReadOnly && id != null && p.Set(id);
        }

        internal static Autodesk.Revit.DB.ElementId ToElementId(object value)
        {
            switch (value)
            {
                case Element e: return e.Id;
                case Autodesk.Revit.DB.ElementId id: return id;
                case IConvertible c:
                    try { return new Autodesk.Revit.DB.ElementId(c.ToInt64(null)); } catch (Exception) { }
                    break;
            }
            return null;
        }
    }
}
