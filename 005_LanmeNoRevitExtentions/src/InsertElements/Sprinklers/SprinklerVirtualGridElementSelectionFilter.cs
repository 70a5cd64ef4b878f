/*
 * Accepts Generic Model elements marked as sprinkler parts of a virtual grid. A FamilyInstance
 * passes only when it has no super component, GetSubComponents returns null for it, and its type's
 * virtual-grid subcomponent parameter holds the sprinkler value. A FamilySymbol passes when that
 * same parameter on the symbol holds the sprinkler value. Everything else, including a null
 * element, an element without a category, other categories and exceptions, is rejected. References
 * are never accepted.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using LanmeNo.ElementUtils;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.InsertElements.Sprinklers
{
    public class SprinklerVirtualGridElementSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (element is not null)
            {
                if (element.Category is null)
                {
                    return false;
                }
                else
                if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel)
                {
                    if (element is FamilyInstance familyInstance)
                    {
                        // Sub-components are collected before the check; only a null result counts
                        // as having none.
                        List<Element> subComponents = SubComponentsUtils.GetSubComponents(familyInstance);

                        if (familyInstance is not null
                            && subComponents == null
                            && familyInstance.SuperComponent == null)
                        {
                            try
                            {
                                // The parameter is read from the instance's type, not the
                                // instance. The ?. makes a missing parameter compare as null,
                                // which rejects the element.
                                if (familyInstance.Symbol.GetParameter(GlobalParametersVG.VirtualGridSubComponentParameter)?.AsString()
                                    == GlobalParametersVG.VirtualGridSubComponentParameterValueSprinkler)
                                {
                                    return true;
                                }
                            }
                            catch { }

                            return false;
                        }

                        return false;
                    }
                    else
                    if (element is FamilySymbol familySymbol)
                    {
                        try
                        {
                            if (familySymbol.GetParameter(GlobalParametersVG.VirtualGridSubComponentParameter)?.AsString()
                                == GlobalParametersVG.VirtualGridSubComponentParameterValueSprinkler)
                            {
                                return true;
                            }
                        }
                        catch { }

                        return false;
                    }

                    return false;
                }

            }

            return false;
        }

        /// <summary>
        /// References are always rejected, so only whole elements can be picked.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }

    }
}
