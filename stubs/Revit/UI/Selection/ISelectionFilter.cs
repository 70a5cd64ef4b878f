// Stands in for Revit's Autodesk.Revit.UI.Selection.ISelectionFilter: says which elements and references a pick may take.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);

        bool AllowReference(Reference reference, XYZ position);
    }
}
