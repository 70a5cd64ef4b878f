/*
 * Lets the user pick copies of frame members made in the model: family instances whose stored stud info still names another member (the one they were copied from), not themselves.
 * Written from its callers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class CopiedFrameElementFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            try
            {
                if (!(elem is FamilyInstance))
                    return false;
                var studInfo = StudInfo.GetStudInfoFromElement(elem);
                return studInfo != null && !string.IsNullOrEmpty(studInfo.StudUid) && studInfo.StudUid != elem.UniqueId;
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
