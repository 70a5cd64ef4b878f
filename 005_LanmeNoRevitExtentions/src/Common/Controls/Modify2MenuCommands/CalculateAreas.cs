using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// The browser's "calculate areas" menu command: the opening areas BID's CalculateAreas works
    /// out go into an area parameter of the selected doors and windows.
    /// </summary>
    public class CalculateAreas
    {
        /// <summary>Offered when every selected element is a door or a window of the active document.</summary>
        public static bool SetCalculateAreasMenu(List<Element> elements, UIApplication uiApp)
        {
            return elements != null && elements.Count > 0 && elements.All(e =>
                e?.Category != null && DocumentUtils.IsActiveUIDocument(uiApp, e.Document)
                && (e.Category.Id.Value == (long)BuiltInCategory.OST_Doors || e.Category.Id.Value == (long)BuiltInCategory.OST_Windows));
        }

        /// <summary>
        /// The elements and the area parameter the grid's selection names, as
        /// CopyHostElementMarkCommand reads them; where the selection names no area parameter
        /// the user picks one of the category. False when nothing can be taken.
        /// </summary>
        public static bool CalculateAreasGetDataFromDataGrid(ref Category category, ref string parameterName, ref List<Element> elements,
            ref System.Windows.Forms.DataGridView dataGridView, Document document)
        {
            if (!CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out bool chooseNewParameter, ref category,
                ref parameterName, ref elements, ref dataGridView, document, SpecTypeId.Area))
            {
                return false;
            }
            if (chooseNewParameter || string.IsNullOrEmpty(parameterName))
            {
                parameterName = InstaceTextParametersGetter.GetParameter(document, category, "", SpecTypeId.Area);
            }
            return !string.IsNullOrEmpty(parameterName);
        }
    }
}
