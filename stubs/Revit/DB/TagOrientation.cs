// Stands in for Revit's Autodesk.Revit.DB.TagOrientation.
namespace Autodesk.Revit.DB
{
    public enum TagOrientation { Horizontal, Vertical, AnyModelDirection }
}
