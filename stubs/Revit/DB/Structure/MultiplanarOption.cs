// Stands in for Revit's Autodesk.Revit.DB.Structure.MultiplanarOption.
namespace Autodesk.Revit.DB.Structure
{
    public enum MultiplanarOption { IncludeOnlyPlanarCurves, IncludeAllMultiplanarCurves, Include_AllMultiplanarCurves = IncludeAllMultiplanarCurves }
}
