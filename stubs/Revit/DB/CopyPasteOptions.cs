// Stands in for Revit's Autodesk.Revit.DB.CopyPasteOptions: options of a copy between documents (none are used here).
namespace Autodesk.Revit.DB
{
    public class CopyPasteOptions
    {
    }
}
