// Stands in for Revit's Autodesk.Revit.DB.CylindricalFace.
namespace Autodesk.Revit.DB
{
    public class CylindricalFace : Face
    {
    }
}
