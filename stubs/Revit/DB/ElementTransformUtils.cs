// Stands in for Revit's Autodesk.Revit.DB.ElementTransformUtils.
namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        /// <summary>Moves the element's location point or location curve by the vector (a family instance's connectors stay where they are).</summary>
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            Element element = document.GetElement(elementToMove) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element is not in the document.");
            if (element.Location is LocationPoint lp) lp.Point = lp.Point + translation;
            else if (element.Location is LocationCurve lc) lc.Curve = lc.Curve.CreateTransformed(Transform.CreateTranslation(translation));
        }
    }
}
