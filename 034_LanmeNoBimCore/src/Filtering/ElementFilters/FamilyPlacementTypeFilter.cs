/*
 * Admits family instances whose family matches either a hosting behaviour, as worked out by
 * HostUtils, or a family placement type. The two lists are alternatives, so matching one of them
 * is enough, and an element that is not a family instance is always rejected.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using System.Collections.Generic;
using System.Linq;
using Ac = Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class FamilyPlacementTypeFilter : IFilter<Element>
    {
        List<FamilyHostingBehavior> _hostingBehaviors;
        List<FamilyPlacementType> _familyPlacementTypes;

        public string Guid { get; set; }
        public string Name { get; set; }

        public FamilyPlacementTypeFilter(
            List<FamilyHostingBehavior> hostingBehaviors,
            List<FamilyPlacementType> familyPlacementTypes)
        {
            _hostingBehaviors = hostingBehaviors;
            _familyPlacementTypes = familyPlacementTypes;
        }

        public bool Belongs(Element element)
        {
            try
            {
                if (element is FamilyInstance fi)
                {
                    bool hb = false;
                    // A null or empty list leaves its flag false instead of throwing, so a caller
                    // may pass only one of the lists. With both lists empty, no instance is
                    // admitted.
                    if (!CollectionUtils.IsNullOrEmptyIList(_hostingBehaviors)) { hb = _hostingBehaviors.Any(bh => HostUtils.GetFamilyHostingBehavior(fi.Symbol.Family) == bh); }

                    bool pt = false;
                    if (!CollectionUtils.IsNullOrEmptyIList(_familyPlacementTypes)) { pt = _familyPlacementTypes.Any(p => (fi.Symbol.Family.FamilyPlacementType == p)); }

                    // Example: with behaviours [A] and types [B], a family whose behaviour is A
                    // but whose placement type is not B gives hb true and pt false, so the
                    // instance is admitted.
                    return hb || pt;
                }
            }
            catch { }

            return false;
        }

        public void Reset()
        {
        }
    }
}
