// Stands in for Revit's Autodesk.Revit.DB.SpatialElementGeometryResults: the solid of a room or space and the
// boundary subfaces of its faces (none are known without a geometry kernel).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SpatialElementGeometryResults
    {
        private readonly Solid _solid;

        internal SpatialElementGeometryResults(Solid solid)
        {
            _solid = solid;
        }

        public Solid GetGeometry() => _solid;

        public IList<SpatialElementBoundarySubface> GetBoundaryFaceInfo(Face face) => new List<SpatialElementBoundarySubface>();
    }
}
