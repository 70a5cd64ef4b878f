/*
 * Lets the user pick braces: members filed in their frame as a brace or a brace group member.
 * Written from its callers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class BraceSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            try
            {
                var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                var studType = frame.GetStudTypeOfElement(elem);
                return studType == StudType.BracingStud || studType == StudType.BracingGroupStud;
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
