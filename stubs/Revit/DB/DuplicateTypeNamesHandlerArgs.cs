// Stands in for Revit's Autodesk.Revit.DB.DuplicateTypeNamesHandlerArgs: the question's arguments (none are read here).
namespace Autodesk.Revit.DB
{
    public class DuplicateTypeNamesHandlerArgs
    {
    }
}
