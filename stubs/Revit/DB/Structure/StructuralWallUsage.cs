// Stands in for Revit's Autodesk.Revit.DB.Structure.StructuralWallUsage.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralWallUsage { NonBearing, Bearing, Shear, Combined }
}
