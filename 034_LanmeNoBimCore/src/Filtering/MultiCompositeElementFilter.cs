/*
 * Lets an element through when any one of its filter sets does; with no sets it lets every element
 * through. Reset resets every set.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.BimCore.Filtering
{
    public class MultiCompositeElementFilter : IMultiCompositionFilter<Element>
    {
        public string Name { get; set; }
        public string Guid { get; set; }
        public List<ICompositionFilter<Element>> Filters { get; set; } = new List<ICompositionFilter<Element>>();

        public bool Belongs(Element item) => Filters.Count == 0 || Filters.Any(f => f.Belongs(item));

        public void Reset() => Filters.ForEach(f => f.Reset());
    }
}
