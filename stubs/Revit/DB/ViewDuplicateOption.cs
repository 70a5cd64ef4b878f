// Stands in for Revit's Autodesk.Revit.DB.ViewDuplicateOption.
namespace Autodesk.Revit.DB
{
    public enum ViewDuplicateOption { Duplicate, AsDependent, WithDetailing }
}
