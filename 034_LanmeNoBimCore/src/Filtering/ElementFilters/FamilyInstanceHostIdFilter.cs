/*
 * Admits family instances whose host element's id, read through IntOrLong, is one of the given
 * ids.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class FamilyInstanceHostIdFilter : IFilter<Element>
    {
        public string Guid { get; set; }
        public string Name { get; set; }

        private List<long> _hostIds = new List<long>();

        public FamilyInstanceHostIdFilter(List<long> hostIds)
        {
            _hostIds = hostIds;
        }

        public bool Belongs(Element item)
        {
            // Non-instances and unhosted instances fail before the list is searched. A null id
            // list throws inside Any and is caught, so it also gives false.
            try { return item is FamilyInstance && (item as FamilyInstance).Host != null && _hostIds.Any(id => id == (item as FamilyInstance).Host.Id.IntOrLong()); } catch { }
            return false;
        }

        public void Reset()
        {
        }
    }
}
