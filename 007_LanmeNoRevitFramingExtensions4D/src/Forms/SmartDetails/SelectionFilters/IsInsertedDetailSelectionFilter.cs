/*
 * Lets the user pick only elements that have an inserted-detail cache entry with host information.
 * The base cache receives a predicate that needs DetailHostInfo.HostInfo to be non-null.
 * AllowElement pairs Revit's validity check with the base IsValid, and GetSmartDetailsHost reads
 * the same cache.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class IsInsertedDetailSelectionFilter : ElementIsInsertedDetailCache, ISelectionFilter
    {
        public IsInsertedDetailSelectionFilter(DocumentContainer documentContainer)
            : base((insertedDetailAndHost) => insertedDetailAndHost?.DetailHostInfo?.HostInfo != null, documentContainer)
        { }

        public bool AllowElement(Element elem)
        {
            // IsValidObject is checked first, so IsValid is never reached for a deleted element.
            return elem?.IsValidObject == true && IsValid(elem);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // References such as faces or edges are always rejected, so only whole elements can be
            // picked.
            return false;
        }

        public InsertedDetailAndHost? GetSmartDetailsHost(Element element)
        {
            // Returns null rather than throwing when the element has no cache entry.
            if (IsInCache(element.UniqueId))
            {
                return Cache[element.UniqueId];
            }
            return null;
        }
    }
}
