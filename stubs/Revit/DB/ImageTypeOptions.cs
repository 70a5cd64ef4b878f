// Stands in for Revit's Autodesk.Revit.DB.ImageTypeOptions: the file an image type is made from, and how.
namespace Autodesk.Revit.DB
{
    public class ImageTypeOptions
    {
        public ImageTypeOptions(string path, bool useRelativePath, ImageTypeSource sourceType)
        {
            Path = path;
            UseRelativePath = useRelativePath;
            SourceType = sourceType;
        }

        public string Path { get; set; }

        public bool UseRelativePath { get; set; }

        public ImageTypeSource SourceType { get; set; }
    }
}
