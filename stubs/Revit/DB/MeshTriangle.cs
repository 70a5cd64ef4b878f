// Stands in for Revit's Autodesk.Revit.DB.MeshTriangle: three vertices of a mesh.
namespace Autodesk.Revit.DB
{
    public class MeshTriangle
    {
        private readonly XYZ[] _vertices;

        internal MeshTriangle(XYZ vertex0, XYZ vertex1, XYZ vertex2)
        {
            _vertices = new[] { vertex0, vertex1, vertex2 };
        }

        public XYZ get_Vertex(int index) => _vertices[index];
    }
}
