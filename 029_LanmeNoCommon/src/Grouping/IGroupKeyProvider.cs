/*
 * Provides a string group key for an item from a list of key providers.
 */
using System.Collections.Generic;

using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Grouping {
    public interface IGroupKeyProvider<T>: IValueProvider<T, string> {
        List<IKeyProvider<T>> ValueProviders { get; set; }
    }
}
