/*
 * Lets the user pick noggings: members filed in their frame as noggings; with a frame given, only that frame's.
 * Written from its callers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Each pick is tested against a frame: the one passed in, or else the frame found from the
    /// picked element itself.
    /// </summary>
    public class OnlyNoggingsSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// When set, this frame is used for every element instead of the element's own frame; null
        /// means each element's own frame is looked up.
        /// </summary>
        private readonly TotalFrame _neededFrame;

        public OnlyNoggingsSelectionFilter(TotalFrame neededFrame = null)
        {
            _neededFrame = neededFrame;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                var frame = _neededFrame ?? ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                // If the frame lookup or the stud-type lookup throws, the catch below refuses the
                // element.
                var studType = frame.GetStudTypeOfElement(elem);
                // Both nogging stud types count; any other type the frame reports for the element
                // is refused.
                return studType == StudType.NoggingStud || studType == StudType.NoggingStud2;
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
