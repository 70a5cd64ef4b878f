/*
 * Restricts interactive picking in Revit. AllowElement screens each candidate element through a
 * chain of checks and then defers to the wrapped IFilter<Element>. Sub-element references are
 * never allowed. The three lists are public and may be filled after construction; a null or empty
 * category or UniqueId list imposes no restriction.
 */
using LanmeNo.Common.Filtering.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.BimCore.Filtering.SelectionFilters
{
    public class SelectionFilterWithIFilter : ISelectionFilter
    {
        private IFilter<Element> _filter;
        public List<string> AlreadySelectedGuids { get; set; } = new List<string>();
        public List<BuiltInCategory> AvailableCategories { get; set; } = new List<BuiltInCategory>();
        public List<string> AvailableElementUID { get; set; } = new List<string>();

        public SelectionFilterWithIFilter(IFilter<Element> filter)
        {
            _filter = filter;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                // A candidate needs a category with a valid id and must not already be in
                // AlreadySelectedGuids, which is compared by UniqueId. Otherwise it drops to the
                // final false.
                if (elem?.Category != null &&
                    elem.Category.Id != ElementId.InvalidElementId &&
                    AlreadySelectedGuids.All(x => x != elem.UniqueId))
                {
                    // Category ids are read through IntOrLong and compared with each enum value
                    // cast to int.
                    if (!AvailableCategories.IsNullOrEmptyIList() && AvailableCategories.All(bic => (int)bic != elem.Category.Id.IntOrLong()))
                    {
                        return false;
                    }

                    // A non-empty AvailableElementUID list acts as a whitelist of UniqueIds.
                    if (!AvailableElementUID.IsNullOrEmptyIList() && AvailableElementUID.All(uid => uid != elem.UniqueId))
                    {
                        return false;
                    }

                    return _filter.Belongs(elem);
                }
            }
            catch
            {}
            // Exceptions from any check or from the wrapped filter are swallowed, and the element
            // is refused.
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Always false, so only whole elements, never references, can be picked.
            return false;
        }
    }
}
