// Stands in for Revit's Autodesk.Revit.DB.FaceWall: a wall made on a face of a mass or generic model; only its type is used.
namespace Autodesk.Revit.DB
{
    public class FaceWall : HostObject
    {
    }
}
