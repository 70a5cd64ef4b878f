// Stands in for Revit's Autodesk.Revit.DB.StickSymbolLocation (no caller names a member).
namespace Autodesk.Revit.DB
{
    public enum StickSymbolLocation { }
}
