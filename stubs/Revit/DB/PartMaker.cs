// Stands in for Revit's Autodesk.Revit.DB.PartMaker: the element that makes parts from its sources.
using System.Linq;
using System.Collections.Generic;
namespace Autodesk.Revit.DB
{
    public class PartMaker : Element
    {
        private readonly List<LinkElementId> _sources = new List<LinkElementId>();

        /// <summary>Stand-in only: an element the parts are made from.</summary>
        public void AddSourceElementId(ElementId id) => _sources.Add(new LinkElementId(id));

        public ICollection<LinkElementId> GetSourceElementIds() => _sources.ToList();

        /// <summary>Stand-in only: how a dividing maker divides its sources (null for other makers).</summary>
        internal PartMakerMethodToDivideVolumes DivisionMethod { get; set; }
    }
}
