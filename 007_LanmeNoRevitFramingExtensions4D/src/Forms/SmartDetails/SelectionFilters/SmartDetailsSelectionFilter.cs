/*
 * Decides whether an element may host a smart detail. When linked placement is supported, link
 * instances pass. Otherwise only elements of a supported category pass, and each such element is
 * checked per category in IsSuportedCategoryElementValid. An exception anywhere in those checks
 * rejects the element. AllowReference resolves linked references to the linked element and then
 * applies AllowElement to it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.ElementUtils.ExtensionMethods;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class SmartDetailsSelectionFilter : ISelectionFilter
    {
        private readonly Document _doc;

        public SmartDetailsSelectionFilter(Document doc)
        {
            _doc = doc;
        }
        public bool AllowElement(Element elem)
        {
            if (SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported() && CategoryUtils.IsElementOfCategory(elem, BuiltInCategory.OST_RvtLinks))
            {
                return true;
            }


            // The empty catch means any exception from the support checks falls through to return
            // false.
            try
            {
                if (SmartDetailSupportedCategories.IsCategorySupported(elem))
                {
                    return IsSuportedCategoryElementValid(elem);
                }
            }
            catch
            {

            }

            return false;
        }

        public bool AllowReference(Reference r, XYZ p)
        {
            if (SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported())
            {

                Element elem = _doc.GetElement(r);
                // For a link instance, the linked element is looked up in the link document by
                // LinkedElementId.
                if (elem is RevitLinkInstance revitLinkInstance)
                {
                    elem = revitLinkInstance.GetLinkDocument().GetElement(r.LinkedElementId);
                }

                return AllowElement(elem);
            }


            return false;
        }


        private bool IsSuportedCategoryElementValid(Element elem)
        {
            // Checks run in order: walls, parts, roofs and fabrication parts first, then family
            // instances. Only the first matching case decides the result.
            BuiltInCategory categoryBuiltInId = elem.Category.GetBuiltInCategory();

            if (categoryBuiltInId == BuiltInCategory.OST_Walls)
            {

                return SmartDetailSupportedCategories.IsWallSupportedForDetails(elem as Wall);
            }

            if (categoryBuiltInId == BuiltInCategory.OST_Parts)
            {
                return SmartDetailSupportedCategories.IsPartSupportedForDetails(elem);
            }

            if (elem is RoofBase roofBase)
            {
                return SmartDetailSupportedCategories.IsRoofSupportedForDetailsHost(roofBase, true);
            }

            if (elem is FabricationPart )
            {
                return true;
            }

            // For unhosted instances, anything that is neither work-plane-based nor
            // one-level-based passes, and structural framing always passes. An unhosted
            // one-level-based generic model therefore fails. For hosted instances, framing passes
            // when the host's persisted lookup is null, or when it sits on a Level without being
            // work-plane-based. Other hosted instances pass only when they are on a Level and not
            // work-plane-based.
            if (elem is FamilyInstance familyInstance &&( categoryBuiltInId == BuiltInCategory.OST_StructuralFraming || categoryBuiltInId == BuiltInCategory.OST_GenericModel || categoryBuiltInId == BuiltInCategory.OST_StructuralColumns ))
            {
                if (familyInstance.Host==null)
                {
                    if (familyInstance.Symbol.Family.FamilyPlacementType != FamilyPlacementType.WorkPlaneBased && (familyInstance.Symbol.Family.FamilyPlacementType != FamilyPlacementType.OneLevelBased))
                        return true;
                    if (categoryBuiltInId == BuiltInCategory.OST_StructuralFraming || categoryBuiltInId == BuiltInCategory.OST_Walls)
                        return true;
                }
                else if (familyInstance.Host!=null)
                {
                    if (categoryBuiltInId == BuiltInCategory.OST_StructuralFraming || categoryBuiltInId == BuiltInCategory.OST_Walls)
                    {
                        if (familyInstance.Host.GetPersisted()==null)
                        {
                            return true;
                        }
                        if (familyInstance.Host is Level && (familyInstance.Symbol.Family.FamilyPlacementType != FamilyPlacementType.WorkPlaneBased ))
                            return true;
                    }
                    else
                    {
                            if (familyInstance.Host is Level && (familyInstance.Symbol.Family.FamilyPlacementType != FamilyPlacementType.WorkPlaneBased))
                                return true;
                    }
                }

                // Family instances of these three categories that match none of the cases above
                // are rejected.
                return false;
            }


            // Any other supported element not caught by a case above is accepted without further
            // checks.
            return true;

        }
    }
}
