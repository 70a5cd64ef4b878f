// Stands in for Revit's Autodesk.Revit.DB.Mesh: the vertices of a face's triangulation.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Mesh : GeometryObject
    {
        internal Mesh(IList<XYZ> vertices)
        {
            Vertices = vertices;
        }

        public IList<XYZ> Vertices { get; }
    }
}
