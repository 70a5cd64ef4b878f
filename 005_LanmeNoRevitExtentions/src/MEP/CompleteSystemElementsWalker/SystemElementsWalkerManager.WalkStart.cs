/*
 * The part of the system walker that starts a walk: which elements it starts from (pipes and
 * ducts) and which end a system, and the walk the user starts by picking a pipe or duct.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class SystemElementsWalkerManager
    {
        /// <summary>The curves a walk starts from.</summary>
        private static readonly BuiltInCategory[] StartCategories =
        {
            BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_FlexDuctCurves
        };

        /// <summary>The elements a system ends in (terminals, fixtures, equipment).</summary>
        private static readonly BuiltInCategory[] EndCategories =
        {
            BuiltInCategory.OST_Sprinklers, BuiltInCategory.OST_PlumbingFixtures, BuiltInCategory.OST_DuctTerminal, BuiltInCategory.OST_MechanicalEquipment
        };

        public SystemElementsWalkerManager()
        {
            predefinedCategoryIds = new HashSet<long>(StartCategories.Select(c => (long)c));
            predefinedSystemEndCategories = new HashSet<long>(EndCategories.Select(c => (long)c));
            selectionFilter = new SelectionFilter.ElementCategoryFilter(StartCategories, true);
        }

        /// <summary>
        /// The walk the user starts by picking a pipe or duct. With SelectOnlyInModel the system's
        /// elements are selected in the model. Otherwise the tree is built (with its additional
        /// data), and, unless justRoot, shown with its elements in the system form. point gets the
        /// point the walk started from. Cancel when nothing was picked.
        /// </summary>
        public DialogResult ShowSelectedElementsSystem(UIApplication uiApp, ref XYZ point, string transactionName, bool justRoot)
        {
            _uiApp = uiApp;
            if (SelectOnlyInModel)
            {
                return SelectSystem(false, false, transactionName);
            }
            Element eSystem = null;
            Reference r = null;
            PromptUserToSelectPipe(ref eSystem, ref r);
            if (eSystem == null || r == null)
            {
                return DialogResult.Cancel;
            }
            StartPoint = point ?? r.GlobalPoint;
            point = StartPoint;
            DialogResult result = BuildTreeWithAdditionalData(uiApp, eSystem, r);
            if (result != DialogResult.OK || justRoot || root == null)
            {
                return result;
            }
            using (var form = new SystemElementsForm(uiApp, false, transactionName))
            {
                form.Init(root);
                return form.ShowDialog();
            }
        }
    }
}
