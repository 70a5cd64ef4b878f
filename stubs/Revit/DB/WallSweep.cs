// Stands in for Revit's Autodesk.Revit.DB.WallSweep: a sweep or reveal along walls.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class WallSweep : Element
    {
        private readonly List<ElementId> _hosts = new List<ElementId>();

        public WallSweepInfo Info { get; set; } = new WallSweepInfo(WallSweepType.Sweep, false);

        /// <summary>Stand-in only: the walls the sweep runs along.</summary>
        public void AddHost(ElementId wallId) => _hosts.Add(wallId);

        public IList<ElementId> GetHostIds() => _hosts.ToList();

        public WallSweepInfo GetWallSweepInfo() => Info;
    }
}
