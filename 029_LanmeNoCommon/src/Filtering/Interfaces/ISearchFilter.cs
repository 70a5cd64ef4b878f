/*
 * Named filter that tests an item against a criteria item of the same type.
 */
using System;

namespace LanmeNo.Common.Filtering.Interfaces {
    public interface ISearchFilter<T> {
        string Name { get; set; }
        string Guid { get; set; }
        bool Belongs(T item, T criteria);
    }
}
