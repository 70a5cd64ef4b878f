using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// A browser controller that loads the browser's data itself, in place of the browser's own
    /// Init; false means the data could not be loaded.
    /// </summary>
    public interface IElementBrowserDataProceeder
    {
        bool InitElementBrowserData(Form form, UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, ref ElementBrowser browser);
    }
}
