// Stands in for Revit's Autodesk.Revit.DB.HorizontalTextAlignment.
namespace Autodesk.Revit.DB
{
    public enum HorizontalTextAlignment { Left, Center, Right }
}
