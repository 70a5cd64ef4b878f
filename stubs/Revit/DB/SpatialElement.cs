// Stands in for Revit's Autodesk.Revit.DB.SpatialElement: a room, space or area, bounded by what was set.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SpatialElement : Element
    {
        /// <summary>Stand-in only: the boundary loops returned by GetBoundarySegments.</summary>
        public IList<IList<BoundarySegment>> Boundary { get; set; } = new List<IList<BoundarySegment>>();

        public double Area { get; set; }

        public string Number { get; set; } = string.Empty;

        public Level Level => Document?.GetElement(LevelId) as Level;

        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options) => Boundary;

        public Level UpperLimit { get; set; }

        public double LimitOffset { get; set; }

        public double BaseOffset { get; set; }
    }
}
