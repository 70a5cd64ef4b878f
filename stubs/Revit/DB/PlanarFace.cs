// Stands in for Revit's Autodesk.Revit.DB.PlanarFace.
namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
    }
}
