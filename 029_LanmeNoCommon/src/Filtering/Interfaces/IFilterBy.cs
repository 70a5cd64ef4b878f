/*
 * Describes one filterable property: the getter-setter that reads its value, the available
 * comparers, a checker for entered criteria, and converters that turn criteria values to and from
 * the API form.
 */
using System.Collections.Generic;

using LanmeNo.Common.ValueChecking;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Filtering.Interfaces {
    public interface IFilterBy<T, TSource, TValue> {
        string Name { get; set; }
        string Guid { get; set; }
        IValueGeterAndSetter<T, TSource, TValue> ValueProvider { get; set; }
        List<ICriteriaComparer<T, TSource, TValue>> Criterias { get; set; }
        IValueCheckForObject CriteriaValueChecker { get; set; }
        IValueConverter<TValue, TValue> CriteriaValueConverterToApi { get; set; }
        IValueConverter<TValue, TValue> CriteriaValueConverterFromApi { get; set; }
    }
}
