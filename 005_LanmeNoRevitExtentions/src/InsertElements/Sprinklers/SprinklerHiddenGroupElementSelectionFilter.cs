/*
 * Lets the user pick only sprinkler family instances that RvtGroup reports as belonging to a
 * group. An element is accepted when its group ID is not "--INVALID--", or, failing that, when its
 * group is not "-INVALID_GROUP-". Null elements, elements without a category, other categories and
 * non-instances are rejected, and so is any element for which RvtGroup throws.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.InsertElements.Sprinklers
{
    public class SprinklerHiddenGroupElementSelectionFilter : ISelectionFilter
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
                if (element.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_Sprinklers)
                {
                    return false;
                }
                else
                if (element is FamilyInstance familyInstance)
                {
                    if (familyInstance is not null)
                    {
                        try
                        {
                            // The group ID is checked first, and the group name is checked only
                            // when the ID is invalid.
                            var groupStyle = RvtGroup.GetGroupID(familyInstance);

                            if (groupStyle != "--INVALID--")
                            {
                                return true;
                            }
                            else
                            {
                                if (RvtGroup.GetGroup(familyInstance) != "-INVALID_GROUP-")
                                {
                                    return true;
                                }
                            }
                        }
                        catch { }


                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// References are always rejected, so picking works on whole elements only.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
