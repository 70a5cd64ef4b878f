/*
 * Revit selection filter that accepts elements whose persisted detail host has HostInfo. The check
 * goes through the inherited per-element cache. When linked placement is supported, link instances
 * are accepted outright. References into a link are resolved to the linked element and then
 * checked like local ones. GetSmartDetailsHost reads only the cache, so it returns null for any
 * element that AllowElement has not evaluated.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class IsElementHostForSmartDetailsSelectionFilter : ElementIsHostForSmartDetailsCache, ISelectionFilter
    {
        private readonly Document _doc;

        /// <summary>
        /// The predicate is null-safe: a missing host or missing HostInfo makes the element
        /// invalid.
        /// </summary>
        public IsElementHostForSmartDetailsSelectionFilter(Document doc) : base(smartDetailHost =>
            smartDetailHost?.HostInfo != null)
        {
           _doc = doc;

        }

        public bool AllowElement(Element elem)
        {
            if (SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported() && CategoryUtils.IsElementOfCategory(elem,  BuiltInCategory.OST_RvtLinks))
            {
                return true;
            }

            // Null or deleted elements are rejected before the cache is touched, because IsValid
            // would otherwise read UniqueId from them.
            return elem?.IsValidObject == true && IsValid(elem);
        }

        public bool AllowReference(Reference r, XYZ position)
        {
            if (SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported())
            {
                Element elem = _doc.GetElement(r);
                if (elem is RevitLinkInstance revitLinkInstance)
                {
                    elem = revitLinkInstance.GetLinkDocument().GetElement(r.LinkedElementId);
                }

                return AllowElement(elem);
            }

            // Without linked placement support, every reference is refused, including references
            // to local elements.
            return false;
        }
        public SmartDetailHost GetSmartDetailsHost(Element element)
        {
            if (IsInCache(element.UniqueId))
            {
                return Cache[element.UniqueId];
            }


            return null;
        }



    }
}
