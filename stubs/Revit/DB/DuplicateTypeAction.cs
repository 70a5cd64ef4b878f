// Stands in for Revit's Autodesk.Revit.DB.DuplicateTypeAction.
namespace Autodesk.Revit.DB
{
    public enum DuplicateTypeAction
    {
        Abort = 0,
        UseDestinationTypes = 1
    }
}
