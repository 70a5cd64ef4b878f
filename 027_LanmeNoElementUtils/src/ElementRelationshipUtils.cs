using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class ElementRelationshipUtils
    {
        /// <summary>
        /// The elements of type T in the element's document that stand to it as the relationship says;
        /// for OperatingAbove those whose bounding box overlaps the element's in plan and begins at or
        /// above its top. The element itself is never among them.
        /// </summary>
        public static List<T> GetRelationships<T>(this Element element, RelationshipTypes relationshipType) where T : Element
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (box == null)
                return new List<T>();
            return new FilteredElementCollector(element.Document).WhereElementIsNotElementType().OfType<T>()
                .Where(other => other.Id != element.Id)
                .Where(other =>
                {
                    BoundingBoxXYZ otherBox = other.get_BoundingBox(null);
                    return otherBox != null
                        && otherBox.Min.X < box.Max.X && otherBox.Max.X > box.Min.X
                        && otherBox.Min.Y < box.Max.Y && otherBox.Max.Y > box.Min.Y
                        && otherBox.Min.Z >= box.Max.Z;
                })
                .ToList();
        }
    }
}
