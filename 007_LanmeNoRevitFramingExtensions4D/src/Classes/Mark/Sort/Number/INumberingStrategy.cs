using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;

/// <summary>A way of giving the members of a frame their sequence numbers.</summary>
public interface INumberingStrategy
{
    IEnumerable<ElementAndNumber> SortNumber();
}
