using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>The browser's "set framing location mark" menu (StructuralFramingGrids does the work).</summary>
    public static class SetFramingLocationMark
    {
        /// <summary>Offered when every selected element is structural framing of the active document.</summary>
        public static bool SetSetFramingLocationMarkMenu(List<Element> elements, UIApplication uiApp)
        {
            return elements != null && elements.Count > 0 && elements.All(e =>
                e?.Category != null && e.Category.Id.Value == (long)BuiltInCategory.OST_StructuralFraming
                && DocumentUtils.IsActiveUIDocument(uiApp, e.Document));
        }
    }
}
