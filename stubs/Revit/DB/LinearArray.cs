// Stands in for Revit's Autodesk.Revit.DB.LinearArray: copies elements along a vector, without an array group.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LinearArray : Element
    {
        public static ICollection<ElementId> ArrayElementWithoutAssociation(Document document, View dBView, ElementId id, int count, XYZ translation, ArrayAnchorMember anchorMember) =>
            ArrayElementsWithoutAssociation(document, dBView, new List<ElementId> { id }, count, translation, anchorMember);

        /// <summary>Copies the elements count - 1 times; the vector reaches the next copy (Second) or the last one (Last).</summary>
        public static ICollection<ElementId> ArrayElementsWithoutAssociation(Document document, View dBView, ICollection<ElementId> ids, int count, XYZ translation, ArrayAnchorMember anchorMember)
        {
            if (count < 2) throw new Autodesk.Revit.Exceptions.ArgumentException("The count must be at least 2.");
            XYZ step = anchorMember == ArrayAnchorMember.Last ? translation / (count - 1) : translation;
            List<ElementId> result = new List<ElementId>();
            for (int i = 1; i < count; i++)
                result.AddRange(ElementTransformUtils.CopyElements(document, ids, step * i));
            return result;
        }
    }
}
