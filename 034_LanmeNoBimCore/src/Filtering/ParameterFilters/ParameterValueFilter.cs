/*
 * Generic single-criterion filter. Belongs converts the string Criteria with
 * CriteriaValueConverterToApi, which defaults to EmptyValueConverter, and asks the comparer
 * whether the item's value, read through ValueProvider, meets it.
 */
using LanmeNo.BimCore.Services.Parameters.ValueConverter;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Common.ValueProviders.Interfaces;
using System;

namespace LanmeNo.BimCore.Filtering.ParameterFilters
{
    public class ParameterValueFilter<TElement, TParameter> : IFilter<TElement>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public string Criteria { get; set; }

        public IValueGeterAndSetter<TElement, TParameter, object> ValueProvider { get; set; }

        public ICriteriaComparer<TElement, TParameter, object> CriteriaComparer { get; set; }

        public IValueConverter<object,object> CriteriaValueConverterToApi { get; set; } = new EmptyValueConverter();

        public bool Belongs(TElement item)
        {
            // Without a comparer every item belongs. The converter is called with true as its
            // second argument, the same as in the sibling filters.
            return CriteriaComparer?.MeetsCriteria(item, ValueProvider, CriteriaValueConverterToApi.Convert(Criteria,true)) ?? true;
        }

        public void Reset()
        {
        }
    }
}
