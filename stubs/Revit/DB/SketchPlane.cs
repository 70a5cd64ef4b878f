// Stands in for Revit's Autodesk.Revit.DB.SketchPlane.
namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        private Plane _plane;

        public Plane GetPlane() => _plane;

        public static SketchPlane Create(Document document, Plane plane) => document.AddElement(new SketchPlane { _plane = plane });
    }
}
