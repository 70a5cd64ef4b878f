// Stands in for Revit's Autodesk.Revit.DB.Material: a named material element.
namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        public Color Color { get; set; } = new Color(127, 127, 127);

        public Color CutBackgroundPatternColor { get; set; } = new Color(255, 255, 255);

        public Color SurfaceBackgroundPatternColor { get; set; } = new Color(255, 255, 255);

        /// <summary>
        /// A name already in use gives a second material here, whereas Revit throws.
        /// </summary>
        public static ElementId Create(Document document, string name) =>
            document.AddElement(new Material { Name = name, Category = Category.GetCategory(document, BuiltInCategory.OST_Materials) }).Id;
    }
}
