/*
 * Pairs a set of category ids with the equality comparer to use for elements in those categories;
 * both are fixed at construction.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs
{
    public class ElementComparerModel
    {
        public ElementComparerModel(HashSet<long> categories, IEqualityComparer<Element> elementComparer)
        {
            Categories = categories;
            ElementComparer = elementComparer;
        }

        public HashSet<long> Categories { get; private set; }
        public IEqualityComparer<Element> ElementComparer { get; private set; }
    }
}
