using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.Extentions.InsertElements.Grouping;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// Lets through family instances of any category that belong to a group: grid members
    /// (with a group id) and directly grouped elements (with a group name). References are not
    /// allowed.
    /// </summary>
    public class HiddenGroupElementSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (!(element is FamilyInstance fi) || fi.Category == null)
                return false;
            return RvtGroup.GetGroupID(fi) != RvtGroup.InvalidGroupId || RvtGroup.GetGroup(fi) != RvtGroup.InvalidGroup;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
