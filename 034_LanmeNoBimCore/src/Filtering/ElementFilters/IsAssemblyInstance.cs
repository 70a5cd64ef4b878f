/*
 * Admits only assembly instances, by a plain type test; Reset does nothing because the filter
 * keeps no state.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class IsAssemblyInstance : IFilter<Element>
    {
        public string Guid { get; set; }
        public string Name { get; set; }

        public bool Belongs(Element item)
        {
            try { return item is AssemblyInstance; } catch { }
            return false;
        }

        public void Reset()
        {
        }
    }
}
