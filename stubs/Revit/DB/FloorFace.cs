// Stands in for Revit's Autodesk.Revit.DB.FloorFace.
namespace Autodesk.Revit.DB
{
    public enum FloorFace { Top, Bottom }
}
