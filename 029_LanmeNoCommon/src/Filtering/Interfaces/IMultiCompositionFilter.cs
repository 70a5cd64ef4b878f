/*
 * Filter combining a list of composition filters.
 */
using System.Collections.Generic;

namespace LanmeNo.Common.Filtering.Interfaces {
    public interface IMultiCompositionFilter<T>: IFilter<T>  {
        List<ICompositionFilter<T>> Filters { get; set; }
    }
}
