/*
 * Builds an XML-serializable snapshot of a Revit element and compares snapshots by UniqueId alone.
 * The snapshot holds the family and type name, the category label and id, the element id and the
 * unique id. The element constructor never sets RvtFileName or LinkedDocInstancesGUID.
 */
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class ElementDto : IEqualityComparer<ElementDto>
    {
        public ElementDto()
        {
        }

        public ElementDto(Element e)
        {
            FamilyAndType = ElementInfoUtils.GetFamilyAndTypeName(e, true);
            // The category fields are filled only when the category id is valid; otherwise
            // CategoryId keeps -1 and Category stays null.
            if (e.Category != null && e.Category.Id != null && e.Category.Id != ElementId.InvalidElementId)
            {
                CategoryId = e.Category.Id.IntOrLong();
                Category = LabelUtils.GetLabelFor((BuiltInCategory)(e.Category.Id.IntOrLong()));
            }
            Id = e.Id.IntOrLong();
            UniqueId = e.UniqueId;
        }

        [XmlAttribute] public string FamilyAndType { get; set; }
        [XmlAttribute] public string Category { get; set; }
        [XmlAttribute] public string UniqueId { get; set; }
        [XmlAttribute] public string RvtFileName { get; set; }
        [XmlAttribute] public string LinkedDocInstancesGUID { get; set; }
        [XmlAttribute] public long CategoryId { get; set; } = -1;
        [XmlAttribute] public long Id { get; set; } = -1;

        public bool Equals(ElementDto x, ElementDto y)
        {
            // Two null entries are equal, and so are two entries whose UniqueId is null.
            return x?.UniqueId == y?.UniqueId;
        }

        public int GetHashCode(ElementDto obj)
        {
            // Null objects and null UniqueIds both hash as the string "-1", which keeps the hash
            // consistent with Equals for those cases.
            return (obj?.UniqueId ?? "-1").GetHashCode();
        }
    }
}
