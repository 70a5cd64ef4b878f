// Stands in for Revit's Autodesk.Revit.DB.ZoomFitType.
namespace Autodesk.Revit.DB
{
    public enum ZoomFitType { FitToPage, Zoom }
}
