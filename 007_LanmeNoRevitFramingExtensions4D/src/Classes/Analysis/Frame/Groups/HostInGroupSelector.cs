/*
 * Finds a model group, from the current selection or from a prompt, and selects the host objects
 * inside it that the framed-host selection filter accepts.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups
{
    public class HostInGroupSelector
    {
        private UIDocument _uiDoc;

        public HostInGroupSelector(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Returns Succeeded once the elements are selected, and Cancelled when no group is chosen
        /// or when an exception occurs, which is swallowed.
        /// </summary>
        public Result PromptToSelectHostObejectsInGroup()
        {
            var rez = Result.Cancelled;
            try
            {
                var group = PrompToSelectGroup(_uiDoc);
                if (group != null)
                {
                    var groupElements = group.GetGroupElements();
                    var filter = FramedHostObjectSelectionManager.GetHostObjectSelectionFilter(false, null);
                    LanmeNo.ElementUtils.SelectionUtils.SelectElements(_uiDoc, (from x in groupElements
                                                           where filter.AllowElement(x)
                                                           select x).ToList(), true);
                    rez = Result.Succeeded;
                }
            }
            catch { }

            return rez;

        }

        /// <summary>
        /// Selects group
        /// </summary>
        public static Group? PrompToSelectGroup(UIDocument uiDoc)
        {
            // The filter lets only model groups through, both when reading the current selection
            // and in the prompt.
            var groupFilter = new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_IOSModelGroups }, false, null);

            var selectedElements = LanmeNo.ElementUtils.SelectionUtils.GetElementsFromSelection(uiDoc, groupFilter);

            // Exactly one preselected group is used without prompting; none or several lead to a
            // prompt, and the `as` cast yields null if the prompt returns nothing.
            if (selectedElements.Count == 1) // already selected
            {
                return selectedElements.First() as Group;
            }

            return LanmeNo.ElementUtils.SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, groupFilter, Ac.Mui.Localization.GetString("messageSelectGroup"), true) as Group;
        }
    }
}
