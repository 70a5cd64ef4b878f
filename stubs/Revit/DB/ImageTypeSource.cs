// Stands in for Revit's Autodesk.Revit.DB.ImageTypeSource: whether an image type links its file or holds a copy.
namespace Autodesk.Revit.DB
{
    public enum ImageTypeSource
    {
        Import,
        Link,
    }
}
