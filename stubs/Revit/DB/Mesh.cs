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

        /// <summary>The triangles of the fan over the vertices: one fewer than the vertices past the first.</summary>
        public int NumTriangles => Vertices.Count < 3 ? 0 : Vertices.Count - 2;

        /// <summary>Triangle i of the fan: the first vertex with vertices i+1 and i+2.</summary>
        public MeshTriangle get_Triangle(int index) => new MeshTriangle(Vertices[0], Vertices[index + 1], Vertices[index + 2]);
    }
}
