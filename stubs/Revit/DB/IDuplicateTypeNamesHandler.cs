// Stands in for Revit's Autodesk.Revit.DB.IDuplicateTypeNamesHandler: answers the duplicate type names question of a copy.
namespace Autodesk.Revit.DB
{
    public interface IDuplicateTypeNamesHandler
    {
        DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args);
    }
}
