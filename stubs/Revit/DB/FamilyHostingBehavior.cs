// Stands in for Revit's Autodesk.Revit.DB.FamilyHostingBehavior.
namespace Autodesk.Revit.DB
{
    public enum FamilyHostingBehavior { None, Wall, Floor, Ceiling, Roof, Face }
}
