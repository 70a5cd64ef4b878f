// Stands in for Revit's Autodesk.Revit.DB.ImageFileType.
namespace Autodesk.Revit.DB
{
    public enum ImageFileType { BMP, JPEGLossless, JPEGMedium, JPEGSmallest, PNG, TARGA, TIFF }
}
