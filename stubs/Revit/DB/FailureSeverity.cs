// Stands in for Revit's Autodesk.Revit.DB.FailureSeverity.
namespace Autodesk.Revit.DB
{
    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }
}
