/*
 * Lets the user swap the family type chosen by a family-type parameter on a set of elements.
 * IsAvailable reports whether any element carries such a parameter. The DataGridView overload gets
 * the parameter name and elements through a CopyHostElementMarkCommand helper. The list overload
 * reads the current value from the first element that has the parameter, prompts for a family
 * symbol in that value's category, and writes the chosen symbol's id to every element. Every
 * public method returns false instead of throwing.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    public class ReplaceNestedTypeCommand
    {
        public static ToolStripMenuItem GetToolStripItem()
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Name = "menuItemReplaceNestedType";
            menuItem.Size = new System.Drawing.Size(203, 22);
            menuItem.Text = Localization.GetString("menuItemReplaceNestedType");
            return menuItem;
        }

        public static bool IsAvailable(List<Element> elements, string parameterName)
        {
            try
            {
                if (elements != null && !string.IsNullOrWhiteSpace(parameterName))
                {
                    var isTypeParameter = false;
                    foreach (var el in elements)
                    {
                        // The parameter may belong to the instance or to its type; one element
                        // with a family-type parameter is enough to return true.
                        var p = el.GetParameter_InstanceOrType(parameterName, out isTypeParameter);
                        if (p != null && p.Definition.GetDataType().IsFamilyTypeForgeId())
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {

            }
            return false;
        }

        public static bool ReplaceNestedType(UIApplication uiApp, DataGridView dg)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                string parameterName = null;
                List<Element> elements = null;
                bool isInvalid = false;
                Category calcCategory = null;
                // The helper fills the parameter name, the elements and the invalid flag from the
                // grid, filtered by the family-category data type.
                if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isInvalid, ref calcCategory, ref parameterName, ref elements, ref dg, doc
                    , new ForgeTypeId("autodesk.revit.category.family"), true, true))
                {
                    if (isInvalid || string.IsNullOrWhiteSpace(parameterName)) return false;

                    return ReplaceNestedType(elements, parameterName, uiApp);
                }
            }
            catch { }
            return false;
        }

        public static bool ReplaceNestedType(List<Element> elements, string parameterName, UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                bool isTypeParameter = false;
                // First throws when no element has the parameter, and the catch then returns
                // false; only this first element's value decides the category offered to the user.
                Parameter parameter = elements.Select(e => new { del = e, par = e.GetParameter_InstanceOrType(parameterName, out isTypeParameter) }).Where(a => a.par != null).Select(a => a.par).First();
                if (parameter != null)
                {
                    Element el = ParameterUtilsAc.GetParameterValueAsElement(doc, parameter);
                    if (el != null && el.Category != null)
                    {
                        // The picker is restricted to the category of the type currently assigned,
                        // and the localized menu text is passed to it.
                        var symbol = LanmeNo.Revit.Extentions.Utilities.FamilySymbolSelectionUtils.PromptUserToSelectFamilySymbol(uiApp, (BuiltInCategory)el.Category.Id.IntOrLong(), Localization.GetString("menuItemReplaceNestedType"));
                        if (symbol != null)
                        {
                            var result = false;
                            foreach (var e in elements)
                            {
                                var p = e.GetParameter_InstanceOrType(parameterName, out isTypeParameter);
                                // Elements without the parameter are skipped, and the result is
                                // true if at least one write succeeds. Revit accepts these writes
                                // only inside an open transaction, which this method does not
                                // start.
                                if (p != null && p.SetParameterValue(symbol.Id))
                                {
                                    result = true;
                                }
                            }
                            if (result)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch { }
            return false;
        }
    }
}
