// Stands in for Revit's Autodesk.Revit.DB.DirectShape.
using System.Linq;
using System.Collections.Generic;
namespace Autodesk.Revit.DB
{
    public class DirectShape : Element
    {
        /// <summary>Stand-in only: the geometry given with SetShape.</summary>
        public IList<GeometryObject> Shape { get; private set; } = new List<GeometryObject>();

        public void SetShape(IList<GeometryObject> shape) => Shape = shape.ToList();

        public static DirectShape CreateElement(Document document, ElementId categoryId) =>
            document.AddElement(new DirectShape { Category = Category.GetCategory(document, categoryId) });
    }
}
