// Stands in for Revit's Autodesk.Revit.DB.BooleanOperationsUtils. There is no geometry kernel: a union holds the
// faces and edges of both solids, its volume their sum (right for solids that do not overlap); an intersection
// is left empty.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class BooleanOperationsUtils
    {
        public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType booleanType)
        {
            if (booleanType != BooleanOperationsType.Union)
                return new Solid(Enumerable.Empty<Face>(), Enumerable.Empty<Edge>(), 0, null);
            double volume = solid0.Volume + solid1.Volume;
            XYZ centroid = volume == 0 ? null : (Moment(solid0) + Moment(solid1)) / volume;
            return new Solid(solid0.Faces.Concat(solid1.Faces), solid0.Edges.Cast<Edge>().Concat(solid1.Edges.Cast<Edge>()), volume, centroid);
        }

        private static XYZ Moment(Solid solid) => solid.Volume == 0 ? XYZ.Zero : solid.ComputeCentroid() * solid.Volume;

        /// <summary>With no geometry kernel the cut is not made: an empty solid comes back.</summary>
        public static Solid CutWithHalfSpace(Solid solid, Plane plane) => new Solid(Enumerable.Empty<Face>(), Enumerable.Empty<Edge>(), 0, null);
    }
}
