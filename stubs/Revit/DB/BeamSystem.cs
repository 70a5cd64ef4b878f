// Stands in for Revit's Autodesk.Revit.DB.BeamSystem: a beam system and its beams, as set.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class BeamSystem : Element
    {
        private readonly List<ElementId> _beams = new List<ElementId>();

        /// <summary>Stand-in only: adds a beam to the system.</summary>
        public void AddBeam(FamilyInstance beam) => _beams.Add(beam.Id);

        public ICollection<ElementId> GetBeamIds() => _beams.ToList();

        public FamilySymbol BeamType { get; set; }

        public CurveArray Profile { get; set; } = new CurveArray();
    }
}
