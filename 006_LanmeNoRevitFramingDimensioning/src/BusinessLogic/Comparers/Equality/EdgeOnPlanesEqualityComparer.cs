/*
 * Treats two edges as equal when their curves, taken as lines, are equal under
 * LineOnPlanesEqualityComparer for the given planes, and hashes through the same comparer so the
 * hash agrees with Equals.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class EdgeOnPlanesEqualityComparer : IEqualityComparer<Edge>
    {
        private IEqualityComparer<Line> _lineOnPlanesEqualityComparer;

        public EdgeOnPlanesEqualityComparer(IEnumerable<Plane> planes)
        {
            Planes = planes;
            _lineOnPlanesEqualityComparer = new LineOnPlanesEqualityComparer(planes);
        }

        public IEnumerable<Plane> Planes { get; private set; }

        public bool Equals(Edge edge1, Edge edge2)
        {
            // A curved edge fails the "as Line" cast and reaches the line comparer as null.
            return _lineOnPlanesEqualityComparer.Equals(edge1.AsCurve() as Line, edge2.AsCurve() as Line);
        }

        public int GetHashCode(Edge edge)
        {
            return _lineOnPlanesEqualityComparer.GetHashCode(edge.AsCurve() as Line);
        }
    }
}
