using System.Collections.Generic;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.Extentions.InsertElements.HiddenGroup
{
    /// <summary>
    /// Gets hidden group elements (family instances that carry grouping data) from the current
    /// selection, prompting the user to pick one when the selection holds none.
    /// </summary>
    public static class HiddenGroupUtilities
    {
        /// <summary>
        /// Returns the first selected element the filter accepts, or else the instance the user
        /// picks; null when the pick gives nothing.
        /// </summary>
        public static FamilyInstance GetHiddenGroupElementFromSelectionOrPrompt(Document doc, ISelectionFilter filter)
        {
            var selectedElements = SelectionUtils.GetElementsSelected(doc);
            if (selectedElements != null)
            {
                foreach (var element in selectedElements)
                {
                    if (filter.AllowElement(element) && element is FamilyInstance fi)
                    {
                        return fi;
                    }
                }
            }
            return PromptHiddenGroupElement(doc, filter);
        }

        /// <summary>
        /// Returns every selected instance the filter accepts, or else the one the user picks;
        /// empty, never null, when nothing is picked.
        /// </summary>
        public static List<FamilyInstance> GetHiddenGroupElementFromSelectionOrPromptMulti(Document doc, ISelectionFilter filter)
        {
            var found = new List<FamilyInstance>();
            var selectedElements = SelectionUtils.GetElementsSelected(doc);
            if (selectedElements != null)
            {
                foreach (var element in selectedElements)
                {
                    if (filter.AllowElement(element) && element is FamilyInstance fi)
                    {
                        found.Add(fi);
                    }
                }
            }
            if (found.Count == 0)
            {
                var picked = PromptHiddenGroupElement(doc, filter);
                if (picked != null)
                {
                    found.Add(picked);
                }
            }
            return found;
        }

        private static FamilyInstance PromptHiddenGroupElement(Document doc, ISelectionFilter filter)
        {
            var element = SelectionUtils.PromptUserToSelectInModel(new UIDocument(doc), ObjectType.Element, filter,
                Localization.GetString("globalCaptionSelectHiddenGroupElement"), true);
            return element as FamilyInstance;
        }
    }
}
