/*
 * Passes elements for which the value provider returns a null Parameter, meaning the looked-up
 * parameter is missing.
 */
using System;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.BimCore.Filtering.ParameterFilters
{
    public class NullParameterFilter : IFilter<Element>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public IValueProvider<Element, Parameter> ValueProvider { get; set; }

        public NullParameterFilter(IValueProvider<Element, Parameter> valueProvider)
        {
            ValueProvider = valueProvider;
        }

        public bool Belongs(Element item) 
        {
            try
            {
                // This is not the exact complement of NotNullParameterFilter. When the lookup
                // throws, both filters return false, so the element passes neither.
                return ValueProvider.Provide(item) == null;
            }
            catch
            {}
            return false;
        }

        public void Reset()
        {
        }
    }
}
