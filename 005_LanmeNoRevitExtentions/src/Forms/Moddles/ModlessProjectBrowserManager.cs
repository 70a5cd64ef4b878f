/*
 * Opens the category browser as a dialog over the active document's family types of the given
 * categories, keeping to families of the given placement types in its search (none given: all),
 * and gives back the type the user chose with OK (null otherwise).
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Forms.Moddles
{
    public class ModlessProjectBrowserManager
    {
        private readonly UIApplication _uiApp;

        /// <summary>Handed to the browser: annotation families gathered under one root, as Revit's browser shows them.</summary>
        public bool GroupAnnotationSymbolsAsInRevit { get; set; }

        public ModlessProjectBrowserManager(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        public Element ShowModalProjecBrowser(HashSet<BuiltInCategory> categories, List<FamilyPlacementType> placementTypes, string formCaption)
        {
            var categoryIds = new HashSet<ElementId>((categories ?? new HashSet<BuiltInCategory>()).Select(c => new ElementId(c)));
            using (var form = new MCategoryBrowserForm())
            {
                form.catBrowser.GroupAnnotationSymbolsAsInRevit = GroupAnnotationSymbolsAsInRevit;
                form.SetFormCaption(formCaption);
                if (placementTypes != null && placementTypes.Count > 0)
                {
                    form.AdditionalFamilyFilter = family => placementTypes.Contains(family.FamilyPlacementType);
                }
                form.Initialize(_uiApp, categoryIds);
                if (form.ShowDialog() == DialogResult.OK && form.SelectedElementId != null)
                {
                    return form.GetSelectedElement();
                }
            }
            return null;
        }
    }
}
