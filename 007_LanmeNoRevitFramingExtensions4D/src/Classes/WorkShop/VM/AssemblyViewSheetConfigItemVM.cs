/*
 * The view model the assembly view window binds its sheet settings to: the sheet item and the
 * document its title blocks and templates are looked up in. Written from MainWindow.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    public class AssemblyViewSheetConfigItemVM
    {
        public AssemblyViewSheetConfigItemVM(Document doc, AssemblyViewSheetConfigItem item)
        {
            Document = doc;
            Item = item;
        }

        public Document Document { get; }

        public AssemblyViewSheetConfigItem Item { get; }
    }
}
