// Stands in for Revit's Autodesk.Revit.DB.IndependentTag: a tag of an element in a view.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class IndependentTag : Element
    {
        private readonly List<Reference> _references = new List<Reference>();

        public XYZ TagHeadPosition { get; set; }

        public TagOrientation TagOrientation { get; set; } = TagOrientation.Horizontal;

        public bool HasLeader { get; set; }

        public string TagText { get; set; } = string.Empty;

        public ICollection<ElementId> GetTaggedLocalElementIds() => _references.Select(r => r.ElementId).ToList();

        public IList<Reference> GetTaggedReferences() => _references.ToList();

        public static IndependentTag Create(Document document, ElementId tagTypeId, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader, TagOrientation tagOrientation, XYZ pnt)
        {
            IndependentTag tag = new IndependentTag { OwnerViewId = ownerDBViewId, HasLeader = addLeader, TagOrientation = tagOrientation, TagHeadPosition = pnt };
            tag._references.Add(referenceToTag);
            tag.ChangeTypeId(tagTypeId);
            return document.AddElement(tag);
        }

        public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ pnt) =>
            Create(document, ElementId.InvalidElementId, ownerDBViewId, referenceToTag, addLeader, tagOrientation, pnt);
    }
}
