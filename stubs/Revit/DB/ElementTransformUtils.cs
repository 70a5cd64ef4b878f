// Stands in for Revit's Autodesk.Revit.DB.ElementTransformUtils.
using System.Linq;
using System.Collections.Generic;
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

        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation) =>
            CopyElements(document, new List<ElementId> { elementToCopy }, translation);

        /// <summary>Adds a copy of each element moved by the vector (see Element.CopyTo).</summary>
        public static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation) =>
            elementsToCopy.Select(id => (document.GetElement(id) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element is not in the document.")).CopyTo(document, translation).Id).ToList();

        /// <summary>Adds a copy of each source element to the destination document, moved by the transform's origin (a rotation is not applied).</summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform, CopyPasteOptions options) =>
            elementsToCopy.Select(id => (sourceDocument.GetElement(id) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element is not in the document."))
                .CopyTo(destinationDocument, transform?.Origin ?? XYZ.Zero).Id).ToList();

        /// <summary>Adds a copy of each view-specific element of the source view to the destination view (moved by the transform's origin).</summary>
        public static ICollection<ElementId> CopyElements(View sourceView, ICollection<ElementId> elementsToCopy, View destinationView, Transform additionalTransform, CopyPasteOptions options) =>
            elementsToCopy.Select(id =>
            {
                Element copy = (sourceView.Document.GetElement(id) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element is not in the document."))
                    .CopyTo(destinationView.Document, additionalTransform?.Origin ?? XYZ.Zero);
                copy.OwnerViewId = destinationView.Id;
                return copy.Id;
            }).ToList();

        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation)
        {
            foreach (ElementId id in elementsToMove) MoveElement(document, id, translation);
        }

        /// <summary>Turns a location point about the axis: the point turns (about a vertical axis) and its rotation grows; a location curve turns with it.</summary>
        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            Element element = document.GetElement(elementToRotate) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element is not in the document.");
            Transform rotation = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin);
            if (element.Location is LocationPoint lp)
            {
                lp.Point = rotation.OfPoint(lp.Point);
                lp.Rotation += angle;
            }
            else if (element.Location is LocationCurve lc) lc.Curve = lc.Curve.CreateTransformed(rotation);
        }
    }
}
