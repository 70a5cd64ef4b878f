// Stands in for Revit's Autodesk.Revit.DB.CutFailureReason.
namespace Autodesk.Revit.DB
{
    public enum CutFailureReason { CutAllowed, CutAlreadyExists, CutNotAllowed, CutNotAllowedByHost, None }
}
