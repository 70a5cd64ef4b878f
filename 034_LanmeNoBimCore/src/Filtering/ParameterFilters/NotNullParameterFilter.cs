/*
 * Passes elements for which the value provider returns a non-null Parameter, meaning the looked-up
 * parameter exists on the element.
 */
using System;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.BimCore.Filtering.ParameterFilters
{
    public class NotNullParameterFilter : IFilter<Element>
    {
        public string Name { get; set; }
        public string Guid { get; set; }

        public IValueProvider<Element, Parameter> ValueProvider { get; set; }

        public NotNullParameterFilter(IValueProvider<Element, Parameter> valueProvider)
        {
            ValueProvider = valueProvider;
        }

        public bool Belongs(Element item) 
        {
            try
            {
                // An exception from the provider, including one caused by a null ValueProvider, is
                // caught and yields false.
                return ValueProvider.Provide(item) != null;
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
