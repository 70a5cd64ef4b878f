// Stands in for Revit's Autodesk.Revit.DB.Part: a part divided from source elements.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Part : Element
    {
        private readonly List<LinkElementId> _sources = new List<LinkElementId>();

        /// <summary>Stand-in only: the element the part was made from.</summary>
        public void AddSourceElementId(ElementId id) => _sources.Add(new LinkElementId(id));

        public ICollection<LinkElementId> GetSourceElementIds() => _sources.ToList();

        private readonly Dictionary<Face, double> _faceOffsets = new Dictionary<Face, double>();

        /// <summary>The stand-in has no geometry kernel that would forbid an offset: every face can be offset.</summary>
        public bool CanOffsetFace(Face face) => face != null;

        /// <summary>Keeps the offset given to the face.</summary>
        public void SetFaceOffset(Face face, double offset) => _faceOffsets[face] = offset;
        /// <summary>The part maker that made this part: the one made from the same source element.</summary>
        public PartMaker PartMaker => _sources.Select(s => PartUtils.GetAssociatedPartMaker(Document, s.HostElementId)).FirstOrDefault(m => m != null);

        /// <summary>The stand-in keeps no shape edits of parts: nothing to reset.</summary>
        public void ResetPartShape() { }
    }
}
