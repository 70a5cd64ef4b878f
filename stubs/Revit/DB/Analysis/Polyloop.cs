// Stands in for Revit's Autodesk.Revit.DB.Analysis.Polyloop: the corner points of a flat loop (energy analysis surfaces).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class Polyloop
    {
        private readonly List<XYZ> _points;

        /// <summary>Stand-in only: a loop through the points, in order.</summary>
        public Polyloop(IEnumerable<XYZ> points)
        {
            _points = points.ToList();
        }

        public IList<XYZ> GetPoints() => _points.ToList();

        /// <summary>The area the flat loop encloses: half the length of the summed edge cross products.</summary>
        public double ComputeArea()
        {
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < _points.Count; i++)
                sum = sum + _points[i].CrossProduct(_points[(i + 1) % _points.Count]);
            return sum.GetLength() / 2;
        }
    }
}
