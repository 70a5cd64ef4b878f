using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.Common.Providers
{
    /// <summary>
    /// Picks one item out of a collection.
    /// </summary>
    public interface ICollectionItemProvider<T>
    {
        T Provide(IEnumerable<T> items);
    }
}
