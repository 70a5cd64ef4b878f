// Stands in for Revit's Autodesk.Revit.DB.FaceIntersectionFaceResult: whether two faces meet.
namespace Autodesk.Revit.DB
{
    public enum FaceIntersectionFaceResult
    {
        NonIntersecting,
        Intersecting
    }
}
