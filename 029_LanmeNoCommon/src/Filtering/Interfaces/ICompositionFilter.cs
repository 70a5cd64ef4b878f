/*
 * Filter built from a list of child filters.
 */
using System.Collections.Generic;

namespace LanmeNo.Common.Filtering.Interfaces {
    public interface ICompositionFilter<T>: IFilter<T> {
        List<IFilter<T>> Filters { get; set; }
    }
}
