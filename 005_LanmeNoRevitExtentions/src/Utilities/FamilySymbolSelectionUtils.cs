/*
 * Shows a modal list of family types, either those of a category in the active document or those
 * given by id, and returns the picked FamilySymbol. Both public methods collect symbols and pass
 * them to PromptToSelect, which sorts them, builds the form and maps the chosen list index back to
 * a symbol. An empty candidate set returns null without showing a form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Lets the user pick a family type from a list.
    /// </summary>
    public static class FamilySymbolSelectionUtils
    {
        /// <summary>
        /// Shows the family types of the category in the active document ("Family : Type", sorted);
        /// the picked one, or null when there is none or the user cancels.
        /// </summary>
        public static FamilySymbol PromptUserToSelectFamilySymbol(UIApplication uiApp, BuiltInCategory category, string caption)
        {
            Document document = uiApp.ActiveUIDocument.Document;
            return PromptToSelect(new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).OfCategory(category)
                .Cast<FamilySymbol>(), caption);
        }

        /// <summary>As PromptUserToSelectFamilySymbol, offering the family types of the given ids.</summary>
        public static FamilySymbol PromptToSelectFamilySymbol(UIApplication uiApp, string caption, IEnumerable<ElementId> symbolIds)
        {
            Document document = uiApp.ActiveUIDocument.Document;
            // A null id list counts as empty; OfType drops ids that resolve to nothing or to
            // elements that are not family types.
            return PromptToSelect((symbolIds ?? Enumerable.Empty<ElementId>()).Select(id => document.GetElement(id)).OfType<FamilySymbol>(), caption);
        }

        static FamilySymbol PromptToSelect(IEnumerable<FamilySymbol> familySymbols, string caption)
        {
            // Sorting by family name and then type name fixes the order that both the list items
            // and the index lookup rely on.
            List<FamilySymbol> symbols = familySymbols.OrderBy(s => s.FamilyName).ThenBy(s => s.Name).ToList();
            if (symbols.Count == 0)
            {
                return null;
            }

            using (Form form = new Form())
            {
                form.Text = caption;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.Width = 400;
                form.Height = 450;

                ListBox listBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
                listBox.Items.AddRange(symbols.Select(s => (object)(s.FamilyName + " : " + s.Name)).ToArray());
                // The first item is preselected, so OK without a click returns the first sorted
                // type.
                listBox.SelectedIndex = 0;

                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                // Setting DialogResult closes the modal form, so a double click acts as OK with
                // the clicked item selected.
                listBox.DoubleClick += (sender, e) => { form.DialogResult = DialogResult.OK; };

                form.Controls.Add(listBox);
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                // Items were added in the same order as symbols, so the selected index maps
                // straight back to its symbol.
                if (form.ShowDialog() == DialogResult.OK && listBox.SelectedIndex >= 0)
                {
                    return symbols[listBox.SelectedIndex];
                }
            }
            // Cancel, closing the window, or OK with no selection all end here.
            return null;
        }
    }
}
