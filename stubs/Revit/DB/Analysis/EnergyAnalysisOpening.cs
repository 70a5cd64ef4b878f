// Stands in for Revit's Autodesk.Revit.DB.Analysis.EnergyAnalysisOpening: an opening surface of the energy model, its loops as set.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisOpening : Element
    {
        /// <summary>The unique id of the model element the opening was made from.</summary>
        public string CADObjectUniqueId { get; set; }

        public List<Polyloop> Polyloops { get; set; } = new List<Polyloop>();

        public IList<Polyloop> GetPolyloops() => Polyloops.ToList();
    }
}
