// Stands in for Revit's Autodesk.Revit.DB.WallLocationLine (no caller names a member).
namespace Autodesk.Revit.DB
{
    public enum WallLocationLine { }
}
