// Stands in for Revit's Autodesk.Revit.DB.ImageType: an image element type, named after its file and added to the document. The picture itself is not read.
namespace Autodesk.Revit.DB
{
    public class ImageType : ElementType
    {
        public string Path { get; private set; }

        public ImageTypeSource Source { get; private set; }

        public static ImageType Create(Document document, ImageTypeOptions options) =>
            document.AddElement(new ImageType { Name = System.IO.Path.GetFileName(options.Path), Path = options.Path, Source = options.SourceType });

        // Plain stand-in: the picture is not read, so rereading the linked file changes nothing.
        public void Reload() { }
    }
}
