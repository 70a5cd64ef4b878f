// Stands in for Revit's Autodesk.Revit.DB.ExportRange.
namespace Autodesk.Revit.DB
{
    public enum ExportRange { CurrentView, VisibleRegionOfCurrentView, SetOfViews }
}
