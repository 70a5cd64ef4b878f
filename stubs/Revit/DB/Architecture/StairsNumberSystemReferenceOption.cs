// Stands in for Revit's Autodesk.Revit.DB.Architecture.StairsNumberSystemReferenceOption (no caller names a member).
namespace Autodesk.Revit.DB.Architecture
{
    public enum StairsNumberSystemReferenceOption { }
}
