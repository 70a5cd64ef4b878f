/*
 * Checks whether an element's value, read through the given getter-setter, meets a criteria value.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Filtering.Interfaces {
    public interface ICriteriaComparer<T, TSource, TValue> {
        string Guid { get; set; }
        string Name { get; set; }
        bool MeetsCriteria(T e, IValueGeterAndSetter<T, TSource, TValue> item, TValue criteria);
    }
}
