/*
 * Splits a list of elements into keyed groups.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Common.Grouping {
    public interface IGrouper<TKey, TElement> {
        List<IGrouping<TKey, TElement>> Group(List<TElement> items);
    }
}
