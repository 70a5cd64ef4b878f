/*
 * Named filter that tests one item and can be reset.
 */
using System;

namespace LanmeNo.Common.Filtering.Interfaces {
    public interface IFilter<T> {
        string Name { get; set; }
        string Guid { get; set; }
        bool Belongs(T item);

        void Reset();
    }
}
