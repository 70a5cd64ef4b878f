// Stands in for Revit's Autodesk.Revit.DB.HostObject: an element that hosts inserts (walls, floors, roofs, ceilings).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
        /// <summary>The family instances whose Host is this element (openings, shadows and embedded walls are not told apart).</summary>
        public IList<ElementId> FindInserts(bool addRectOpenings, bool includeShadows, bool includeEmbeddedWalls, bool includeSharedEmbeddedInserts) =>
            Document?.Elements.OfType<FamilyInstance>().Where(f => f.Host == this).Select(f => f.Id).ToList() ?? new List<ElementId>();
    }
}
