// Stands in for Revit's Autodesk.Revit.DB.Structure.YZJustificationOption (no caller names a member).
namespace Autodesk.Revit.DB.Structure
{
    public enum YZJustificationOption { }
}
