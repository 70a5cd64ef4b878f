// Stands in for Revit's Autodesk.Revit.DB.FamilySource.
namespace Autodesk.Revit.DB
{
    public enum FamilySource { Project, Family }
}
