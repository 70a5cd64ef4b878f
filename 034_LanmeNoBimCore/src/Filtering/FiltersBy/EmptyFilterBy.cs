/*
 * Carries the same properties as ElementFilterBy with no construction logic. Every property,
 * Criterias included, is null until a caller assigns it.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using LanmeNo.Common.ValueChecking;

namespace LanmeNo.BimCore.Filtering.FiltersBy
{
    public class EmptyFilterBy<TElement, TParameter> : IFilterBy<TElement, TParameter, object>
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public IValueGeterAndSetter<TElement, TParameter, object> ValueProvider { get; set; }
        public List<ICriteriaComparer<TElement, TParameter, object>> Criterias { get; set; }
        public IValueCheckForObject CriteriaValueChecker { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; }
    }
}
