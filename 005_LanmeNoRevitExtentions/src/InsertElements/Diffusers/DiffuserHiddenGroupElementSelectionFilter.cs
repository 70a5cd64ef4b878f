/*
 * Limits interactive picking to family instances of one fixed category that belong to a group: an
 * instance passes if RvtGroup reports a group id other than --INVALID-- or a group other than
 * -INVALID_GROUP-. References are never accepted, so only whole elements can be picked.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.Diffusers
{
    using System;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI.Selection;
    using LanmeNo.Utilities.Extensions;
    #region
    using LanmeNo.Revit.Extentions.InsertElements.Grouping;
    #endregion
    public class DiffuserHiddenGroupElementSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category == null) return (false); // another safety
                if (element.Category.Id.IntOrLong() != -2008013L) return (false);
                if (element is FamilyInstance)
                {
                    FamilyInstance fi = element as FamilyInstance;
                    if (fi != null)
                    {
                        try
                        {
                            // Either check alone is enough; an exception from the first lookup
                            // rejects the element without trying the second.
                            if (RvtGroup.GetGroupID(fi) != "--INVALID--") return (true);
                            if (RvtGroup.GetGroup(fi) != "-INVALID_GROUP-") return (true);
                        }
                        catch (Exception)
                        {

                        }
                        return (false);
                    }
                }
                return (false);
            }
            return (false);
        }
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
