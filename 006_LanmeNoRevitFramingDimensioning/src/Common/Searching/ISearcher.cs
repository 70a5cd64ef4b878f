using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.Common.Searching
{
    /// <summary>
    /// Picks the items that pass from a sequence.
    /// </summary>
    public interface ISearcher<T>
    {
        IEnumerable<T> Search(IEnumerable<T> items);
    }
}
